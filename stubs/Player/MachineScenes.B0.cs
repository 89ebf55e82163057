// The host's part of the engine: the B0 machine scenes (MACHINE-B0nn). They are built as MachineScene builds a
// machine scene, with the B0 layout (how many reels, lines, card rows, bonus-shot items, bonus-game waves...),
// and with what the B0 scenes held on their objects: the 2D colliders of the special game's cutting target and
// zombie (the game switches them on and off), the default clip of each animation, the collection's animations, the
// events of the reels' spin clips, and the buttons (MachineScene.Buttons).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Hosting;

namespace Player
{
	public class MachineSceneB0 : MonoBehaviour
	{
		static readonly Dictionary<string, int> Layout = new Dictionary<string, int> {
			{ "SlotReelPlayer.reels", 5 }, { "SlotReelPlayer.lines", 20 }, { "SlotReel.panels", 3 }, { "CardPanel.cards", 5 },
			// card animations by kind, and the lucky bonus's second one (kind 12)
			{ "SlotReelPlayer.prefabCardAnimation", 13 },
			{ "SlotBonusShot.rewardItems", 9 }, { "SlotBonusGame.gameStages", 5 }, { "SlotBonusGame.moneyPopup", 3 },
			{ "SlotBonusGameCollection.collections", 4 }, { "SlotSpecialGameCutting.moneyPopup", 3 },
			{ "SlotSpecialGameCutting.increase", 3 }, { "SlotSpecialGameCutting.decrease", 3 },
			{ "SlotSpecialGameGauge.gauge", 3 }, { "SlotSpecialGameGauge.alpha", 3 }, { "SlotSpecialGameGauge.section", 3 },
			{ "SlotMachine.comboSound", 3 }, { "SlotMachine.specialGameChangeSound", 3 }, { "SlotMachine.specialGameFinishResultSound", 3 },
			{ "SlotPayTable.rewardCards", 10 }, { "SlotPayTable.rewardScatter", 1 },
			// B002: the characters and button images one of which shows, the zombie's blood and sprites
			{ "B002RandomActiveCharacter.character", 2 }, { "B002RandomButtonImage.randomImage", 2 },
			{ "B002SpecialGameZombie.prefabBlood", 1 }, { "B002SpecialGameZombie.sprites", 3 },
		};

		/// <summary>
		/// The parts the scene's objects held besides the game's class ("Class": on its object; "Class.field": on the
		/// objects the field names).
		/// </summary>
		static readonly Dictionary<string, Type[]> Parts = new Dictionary<string, Type[]> {
			{ "SlotSpecialGame", new[] { typeof(UIPanel) } },
			{ "SlotSpecialGameCuttingTarget", new[] { typeof(BoxCollider2D) } },
			{ "B002SpecialGameZombie", new[] { typeof(PolygonCollider2D) } },
			{ "SlotSpecialGameGauge.gauge", new[] { typeof(TweenAlpha) } },
			{ "SlotSpecialGameFinishTarget.stopButton", new[] { typeof(UIImageButton) } },
			{ "SlotBonusGameCollection.collections", new[] { typeof(Animation) } },
			{ "SlotBonusGame.popup", new[] { typeof(Animation) } },
			{ "SlotBonusGame.wave", new[] { typeof(Animation) } },
			{ "SlotBonusGameCombo.countContainer", new[] { typeof(Animation) } },
			{ "SlotBonusGameCombo.multipleContainer", new[] { typeof(Animation) } },
			{ "SlotBonusGameCombo.bigFrame", new[] { typeof(Animation) } },
			{ "SlotSpecialGame.guidePopup", new[] { typeof(Animation) } },
			{ "B001SpecialGameOven.finalResult", new[] { typeof(Animation) } },
			{ "B001SpecialGameBowl.insert", new[] { typeof(Animation) } },
		};

		/// <summary>Clips the game plays by a name it puts together (or one not in capitals, which MachineScene does not find).</summary>
		static readonly string[] ComposedClips = {
			"Main.Intro",
			"BONUSGAME.Result.MegaWin", "BONUSGAME.Result.SuperWin", "BONUSGAME.Result.BigWin", "BONUSGAME.Result.Bad",
			"SPECIALGAME.Result.Perfect", "SPECIALGAME.Result.Good", "SPECIALGAME.Result.Bad1", "SPECIALGAME.Result.Bad2",
			"SPECIALGAME.Result.Bad",
		};

		[ModuleInitializer]
		internal static void Register()
		{
			MachineScene.Layouts["B0"] = Layout;
			// The reels' clip events (the engine stand-in sends them): a spin turn renews the hidden card rows and
			// counts at its end, the stop clip reports the stop.
			MachineScene.ClipEvents["B0.SlotReel"] = new Dictionary<string, (float, string)[]> {
				{ "REELPLAYER.Spin", new[] { (0f, "OnUpdateReel0"), (0.5f, "OnUpdateReel2"), (1f, "OnUpdateReel1") } },
				{ "REELPLAYER.Spin.Stop", new[] { (0f, "OnStop1"), (1f, "OnStop2") } },
			};
			for (int category = 0; category < 100; category++)
			{
				PlayerHost.SceneMap["MACHINE-B0" + category.ToString("00")] = typeof(MachineSceneB0).FullName;
			}
		}

		static void AddParts(GameObject go, Type[] parts)
		{
			if (go == null) return;
			foreach (Type part in parts)
			{
				if (go.GetComponent(part) != null) continue;
				Component c = go.AddComponent(part);
				if (c is Animation animation) MachineScene.AddClips(animation);
			}
		}

		void Awake()
		{
			string scene = EngineLoop.ActiveScene;
			List<Type> classes = MachineScene.StartClasses(scene);
			if (classes.Count == 0)
			{
				Debug.LogError("MachineSceneB0: no classes for " + scene);
				return;
			}
			MachineScene.gameAssembly = classes[0].Assembly;
			Dictionary<string, int> layout = new Dictionary<string, int>(MachineScene.Common);
			foreach (KeyValuePair<string, int> p in Layout) layout[p.Key] = p.Value;
			MachineScene.layout = layout;

			// Made inactive, wired and given their parts, then activated, so their Awake sees them.
			GameObject root = new GameObject(scene);
			root.SetActive(false);
			foreach (Type type in classes)
			{
				GameObject go = root;
				if (type != classes[0])
				{
					go = new GameObject(type.Name);
					go.transform.parent = root.transform;
				}
				if (go.GetComponent<Animation>() == null) MachineScene.AddClips(go.AddComponent<Animation>());
				Component c = go.AddComponent(type);
				if (c != null) MachineScene.Wire(c, 0);
				if (c != null) MachineScene.AddClipEvents(c);
			}
			foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				Type[] parts;
				if (Parts.TryGetValue(m.GetType().Name, out parts)) AddParts(m.gameObject, parts);
				for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!Parts.TryGetValue(t.Name + "." + f.Name, out parts)) continue;
						object value = f.GetValue(m);
						foreach (object o in value is Array a ? a.Cast<object>() : new[] { value })
						{
							if (o is GameObject go) AddParts(go, parts);
							else if (o is Component c && c != null) AddParts(c.gameObject, parts);
						}
					}
				}
			}
			// The default clip of every animation, and the clips the game names by parts or not in capitals.
			foreach (Animation animation in root.GetComponentsInChildren<Animation>(true))
			{
				if (animation.clip == null) animation.clip = new AnimationClip { name = animation.gameObject.name, length = MachineScene.ClipLength };
				foreach (string name in ComposedClips)
				{
					if (animation.GetClip(name) == null) animation.AddClip(new AnimationClip { name = name, length = MachineScene.ClipLength }, name);
				}
			}
			MachineScene.AddButtons(root, "B0");
			root.SetActive(true);
		}
	}
}
