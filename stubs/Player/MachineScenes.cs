// The host's part of the engine: the machine scenes (MACHINE-<code><category>, e.g. MACHINE-A001). The scene
// files are not in the tree; a machine scene starts from its game's classes, found by their AddComponentMenu
// path (EVDALIX/SLOTS/<family>/<code>/...): the family's machine class, and the classes of the variant <code>.
// The references the scene would have set (child widgets, panels, labels) are made as plain child objects; the clips
// carry the events the game's reel clips sent (the engine stand-in sends them as the clips play), sound fields of
// the line slots get blank clips, the buttons the classes handle get a collider and a UIButtonMessage to their
// handler (Buttons), and the machine names its game menu (Values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Hosting;

namespace Player
{
	public class MachineScene : MonoBehaviour
	{
		/// <summary>How deep the made child objects get their own references made.</summary>
		public static int WireDepth = 6;

		/// <summary>
		/// The arrays of each machine's scene, by "Class.field": how many reels, lines, card rows
		/// (panels of cards) and pick items the machine was laid out with; other arrays are empty.
		/// </summary>
		public static readonly Dictionary<string, Dictionary<string, int>> Layouts = new Dictionary<string, Dictionary<string, int>>
		{
			{ "A0", new Dictionary<string, int> {
				{ "SlotReelPlayer.reels", 5 }, { "SlotReelPlayer.lines", 20 }, { "SlotReel.panels", 3 }, { "CardPanel.cards", 5 },
				{ "SlotBonusShot.rewardItems", 9 }, { "SlotBonusGame.gameStages", 4 }, { "SlotBonusGameStage.gameItems", 5 },
				{ "SlotPayTable.rewardCards", 10 }, { "SlotPayTable.rewardScatter", 1 }, { "SlotBonusGame.rewardLabel", 1 },
				// card animations by kind (12 kinds), fever sounds (one a reel that adds a scatter or a bonus), pay lines
				{ "SlotReelPlayer.prefabCardAnimation", 12 },
				{ "SlotMachine.feverMadeSound", 8 }, { "SlotPayTable.winLines", 20 } } },
			{ "C0", new Dictionary<string, int> {
				{ "SlotReelPlayer.reels", 3 }, { "SlotReelPlayer.lines", 1 }, { "SlotReel.panels", 3 }, { "CardPanel.cards", 3 },
				{ "SlotBonusReelPlayer.reels", 3 }, { "SlotBonusReel.panels", 3 }, { "SlotPayTable.rewardCards", 9 }, { "PayLable.labels", 1 },
				{ "SlotReelPlayer.prefabCardAnimation", 9 }, { "SlotReelPlayer.scatterFeverFxs", 3 }, { "SlotBonusReelPlayer.scatterFeverFxs", 3 },
				{ "SlotMachine.feverMadeSound", 2 } } },
			{ "D0", new Dictionary<string, int> {
				{ "SlotReelPlayer.reels", 5 }, { "SlotReelPlayer.lines", 20 }, { "SlotReel.panels", 3 }, { "CardPanel.cards", 5 },
				{ "SlotBonusShot.rewardItems", 7 },
				{ "SlotReelPlayer.prefabCardAnimation", 12 }, { "SlotMachine.feverMadeSound", 8 },
				{ "SlotPayTable.rewardCards", 10 }, { "SlotPayTable.rewardScatter", 1 }, { "SlotPayTable.rewardBonus", 1 }, { "SlotPayTable.winLines", 20 } } },
		};

		/// <summary>
		/// What the scene's objects held besides what the classes name, by family, then "Class.field" (on the objects
		/// the field names): the buttons items are picked with, the animations whose default clip the game waits for.
		/// </summary>
		public static readonly Dictionary<string, Dictionary<string, Type[]>> Parts = new Dictionary<string, Dictionary<string, Type[]>>
		{
			{ "A0", new Dictionary<string, Type[]> {
				{ "SlotBonusGameItem.itemClose", new[] { typeof(UIButton) } },
				{ "SlotBonusGame.finalStage", new[] { typeof(Animation) } },
				{ "SlotBonusGame.gameOverWin", new[] { typeof(Animation) } },
				{ "SlotBonusGame.gameOverLose", new[] { typeof(Animation) } } } },
		};

		/// <summary>The values the scenes' objects held, by "Class.field" (the class declaring it): the game menu of every machine.</summary>
		public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
		{
			{ "GameMain.menuPopupName", "POPUP.GameMenu" },
		};

		/// <summary>The pay table's close, of the machine whose scene makes the shared PayTable (E0; its scene is built apart).</summary>
		static readonly Dictionary<string, string> PayTableButtons = new Dictionary<string, string> { { "PayTable/closeButton", "OnClickClose" } };

		/// <summary>
		/// The buttons of the scenes, by family, then where ("Class.field": the object the field names, each one of an
		/// array; "Class": the class's own object; "/name" after either: a child of that name under it): the function
		/// its UIButtonMessage sends, to the nearest object from the class's own up that handles it. The auto-spin
		/// popup's buttons are named by their counts.
		/// </summary>
		public static readonly Dictionary<string, Dictionary<string, string>> Buttons = new Dictionary<string, Dictionary<string, string>>
		{
			{ "A0", LineSlotButtons(true, ("SlotBonusGameItem.itemClose", "OnClickItem"), ("SlotBonusGameStage.mapButton", "OnClickStage"),
				("SlotBonusShotItem.clickButton", "OnClickItem"), ("SlotResultBonus", "OnClickClose")) },
			{ "B0", LineSlotButtons(true, ("SlotBonusShotItem.clickButton", "OnClickItem"), ("SlotResultBonus", "OnClickClose"),
				("SlotBonusGame/startButton", "OnClickStart"), ("SlotSpecialGame/guideCloseButton", "OnClickGuidePopupClose"),
				("SlotSpecialGameFinishTarget.stopButton", "OnClickStop")) },
			{ "C0", LineSlotButtons(false) },
			{ "D0", LineSlotButtons(true, ("SlotBonusShotItem.clickButton", "OnClickItem"), ("SlotResultBonus", "OnClickClose")) },
			{ "G0", LineSlotButtons(true, ("SlotBonusGameTransition.startButton", "OnPlayNow"), ("SlotResultFreeSpin", "OnClickClose")) },
			{ "E0", PayTableButtons },
		};

		/// <summary>The buttons of a line slot's machine, pay table and result popups (with the bet-line buttons where it has more lines), and its own.</summary>
		static Dictionary<string, string> LineSlotButtons(bool betLines, params (string, string)[] own)
		{
			Dictionary<string, string> buttons = new Dictionary<string, string>
			{
				{ "SlotMachine.spinButton", "OnClickSpin" }, { "SlotMachine.stopButton", "OnClickStop" },
				{ "SlotMachine.betMoneyPlusButton", "OnClickBetMoneyPlus" }, { "SlotMachine.betMoneyMinusButton", "OnClickBetMoneyMinus" },
				{ "SlotMachine.maxBetButton", "OnClickMaxBet" }, { "SlotMachine.autoSpinButton", "OnShowAutoSpinPopup" },
				{ "SlotMachine.autoSpinPopup/10", "OnSelectAutoSpin" }, { "SlotMachine.autoSpinPopup/25", "OnSelectAutoSpin" },
				{ "SlotMachine.autoSpinPopup/50", "OnSelectAutoSpin" },
				{ "SlotPayTable/closeButton", "Close" }, { "SlotResultScatter.startButton", "OnClickClose" }, { "SlotResultWin", "OnClickClose" },
			};
			if (betLines)
			{
				buttons["SlotMachine.betLinePlusButton"] = "OnClickBetLinePlus";
				buttons["SlotMachine.betLineMinusButton"] = "OnClickBetLineMinus";
			}
			foreach ((string at, string function) in own) buttons[at] = function;
			return buttons;
		}

		/// <summary>A button: the object gets a collider and a UIButtonMessage sending the function to the target.</summary>
		public static void AddButton(GameObject go, GameObject target, string function)
		{
			if (go.GetComponent<UIButtonMessage>() != null) return;
			if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = function;
		}

		/// <summary>The nearest object from the given one up whose class has the function.</summary>
		static GameObject Handler(Transform from, string function)
		{
			for (Transform t = from; t != null; t = t.parent)
				foreach (MonoBehaviour m in t.GetComponents<MonoBehaviour>())
					for (Type c = m.GetType(); c != typeof(MonoBehaviour); c = c.BaseType)
						if (c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(x => x.Name == function)) return t.gameObject;
			return null;
		}

		/// <summary>The objects a field holds (one, or an array of them; none where it holds nothing).</summary>
		internal static List<GameObject> Objects(object value)
		{
			List<GameObject> objects = new List<GameObject>();
			foreach (object o in value is Array a ? a.Cast<object>() : new[] { value })
			{
				if (o is GameObject go && go != null) objects.Add(go);
				else if (o is Component c && c != null) objects.Add(c.gameObject);
			}
			return objects;
		}

		static bool IsClass(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) if (t.Name == name) return true;
			return false;
		}

		/// <summary>Gives the scene of the family its buttons (Buttons).</summary>
		public static void AddButtons(GameObject root, string family)
		{
			Dictionary<string, string> buttons;
			if (!Buttons.TryGetValue(family, out buttons)) return;
			foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				foreach (KeyValuePair<string, string> button in buttons)
				{
					string[] path = button.Key.Split('/');
					string[] member = path[0].Split('.');
					if (!IsClass(m.GetType(), member[0])) continue;
					List<GameObject> objects = member.Length == 1 ? new List<GameObject> { m.gameObject }
						: Objects(SerializedFields(m.GetType()).FirstOrDefault(x => x.Name == member[1])?.GetValue(m));
					GameObject target = Handler(m.transform, button.Value);
					if (target == null)
					{
						Debug.LogWarning("MachineScene: no " + button.Value + " for " + button.Key);
						continue;
					}
					foreach (GameObject go in objects)
					{
						GameObject at = go;
						if (path.Length > 1)
						{
							Transform child = go.transform.Find(path[1]);
							if (child == null)
							{
								child = new GameObject(path[1]).transform;
								child.parent = go.transform;
							}
							at = child.gameObject;
						}
						AddButton(at, target, button.Value);
					}
				}
			}
		}

		/// <summary>Families whose scenes' sound fields held clips (a blank clip of the field's name stands in for each).</summary>
		public static readonly HashSet<string> SoundFamilies = new HashSet<string> { "A0", "C0", "D0" };
		static bool BlankSounds
		{
			get { string s = EngineLoop.ActiveScene; int d = s.LastIndexOf('-'); return d >= 0 && s.Length >= d + 3 && SoundFamilies.Contains(s.Substring(d + 1, 2)); }
		}

		/// <summary>The arrays every machine's widgets have: the digit sprites of the sprite texts.</summary>
		public static readonly Dictionary<string, int> Common = new Dictionary<string, int>
		{
			{ "UISpriteText.characterSprites", 16 }, { "UIMoneySpriteText.characterSprites", 16 },
		};

		/// <summary>Length of the clips the made Animation components get.</summary>
		public static float ClipLength = 0.2f;

		/// <summary>
		/// The events the scene's clips carried, by the class whose object plays them, then the clip: where in the clip
		/// (0..1 of its length) and the function. A reel's spin clip renews the hidden card rows and counts one turn
		/// at its end (then the reel queues another turn or the stop clip), the stop clip reports the stop.
		/// </summary>
		public static readonly Dictionary<string, Dictionary<string, (float, string)[]>> ClipEvents = new Dictionary<string, Dictionary<string, (float, string)[]>>
		{
			{ "A0.SlotReel", ReelEvents("REELPLAYER.Spin", "REELPLAYER.Spin.Stop") },
			{ "D0.SlotReel", ReelEvents("REELPLAYER.Spin", "REELPLAYER.Spin.Stop") },
			{ "C0.SlotReel", ReelEvents("spinAniClip", "spinStopAniClip") },
			{ "C0.SlotBonusReel", ReelEvents("spinAniClip", "spinStopAniClip") },
		};

		static Dictionary<string, (float, string)[]> ReelEvents(string spin, string stop)
		{
			return new Dictionary<string, (float, string)[]> {
				{ spin, new[] { (0f, "OnUpdateReel0"), (0.5f, "OnUpdateReel2"), (1f, "OnUpdateReel1") } },
				{ stop, new[] { (0f, "OnStop1"), (1f, "OnStop2") } } };
		}

		/// <summary>
		/// The active-flag curves (m_IsActive) the scene's clips carried, by the class whose object plays them, then the
		/// clip: its length, and the child (path from the object) shown or hidden at a time (0..1 of the length). C0's
		/// bonus intro shows the collect-symbol reels while they spin and hides them at its end, which ends the bonus
		/// game's collect spins (SlotBonusGame.PlaySpinCollectSymbols spins while the reel player is active).
		/// </summary>
		public static readonly Dictionary<string, Dictionary<string, (float, (string, float, bool)[])>> ClipCurves = new Dictionary<string, Dictionary<string, (float, (string, float, bool)[])>>
		{
			{ "C0.SlotBonusGame", new Dictionary<string, (float, (string, float, bool)[])> {
				{ "BonusGame.Start", (2f, new[] { ("bonusReelPlayer", 0f, true), ("bonusReelPlayer", 1f, false) }) } } },
		};

		static void AddClipCurves(Component component)
		{
			Dictionary<string, (float, (string, float, bool)[])> clips;
			Animation animation = component.GetComponent<Animation>();
			if (animation == null || !ClipCurves.TryGetValue(component.GetType().Namespace?.Substring(component.GetType().Namespace.LastIndexOf('.') + 1) + "." + component.GetType().Name, out clips)) return;
			foreach (KeyValuePair<string, (float, (string, float, bool)[])> clip in clips)
			{
				AnimationClip c = animation.GetClip(clip.Key);
				if (c == null) continue;
				c.length = clip.Value.Item1;
				foreach (IGrouping<string, (string, float, bool)> path in clip.Value.Item2.GroupBy(k => k.Item1))
					c.SetCurve(path.Key, typeof(GameObject), "m_IsActive", new AnimationCurve(path.Select(k => new Keyframe(k.Item2 * c.length, k.Item3 ? 1f : 0f)).ToArray()));
			}
		}

		/// <summary>Gives the clips of a made object's Animation the events its class's clips carried (and their active-flag curves).</summary>
		public static void AddClipEvents(Component component)
		{
			AddClipCurves(component);
			Dictionary<string, (float, string)[]> clips;
			Animation animation = component.GetComponent<Animation>();
			if (animation == null || !ClipEvents.TryGetValue(component.GetType().Namespace?.Substring(component.GetType().Namespace.LastIndexOf('.') + 1) + "." + component.GetType().Name, out clips)) return;
			foreach (KeyValuePair<string, (float, string)[]> clip in clips)
			{
				AnimationClip c = animation.GetClip(clip.Key);
				if (c == null || c.events.Length > 0) continue;
				foreach ((float at, string function) in clip.Value) c.AddEvent(new AnimationEvent { time = at * c.length, functionName = function });
			}
		}

		static List<string> clipNames;

		/// <summary>Clips the game plays by a name it puts together: A0's ship by bonus stage, C0's reel waves by reel.</summary>
		static readonly string[] ComposedClips = {
			"BONUSGAME.ShipMove.00", "BONUSGAME.ShipMove.01", "BONUSGAME.ShipMove.02", "BONUSGAME.ShipMove.03",
			"REELPLAYER.Reel.Wave.0", "REELPLAYER.Reel.Wave.1", "REELPLAYER.Reel.Wave.2", "BonusGame.End", "BonusGame.Start", "BonusGame.Play",
		};

		/// <summary>
		/// The clip names the game plays (its string constants shaped like "REELPLAYER.Spin.Stop"): a made
		/// Animation component holds a clip of each, as the scene's animations held the clips they play.
		/// </summary>
		static List<string> ClipNames(Assembly game)
		{
			if (clipNames != null) return clipNames;
			clipNames = new List<string>();
			try
			{
				using (System.IO.FileStream file = System.IO.File.OpenRead(game.Location))
				using (System.Reflection.PortableExecutable.PEReader pe = new System.Reflection.PortableExecutable.PEReader(file))
				{
					System.Reflection.Metadata.MetadataReader md = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(pe);
					System.Reflection.Metadata.UserStringHandle h = System.Reflection.Metadata.Ecma335.MetadataTokens.UserStringHandle(1);
					System.Text.RegularExpressions.Regex clip = new System.Text.RegularExpressions.Regex(@"^[A-Z][A-Z0-9]+(\.[A-Za-z0-9]+)+$");
					while (!h.IsNil)
					{
						string text = md.GetUserString(h);
						if (clip.IsMatch(text)) clipNames.Add(text);
						h = System.Reflection.Metadata.Ecma335.MetadataReaderExtensions.GetNextHandle(md, h);
					}
				}
			}
			catch (Exception e) { Debug.LogWarning("MachineScene: no clip names: " + e.Message); }
			clipNames.AddRange(ComposedClips);
			return clipNames;
		}

		internal static void AddClips(Animation animation)
		{
			foreach (string name in ClipNames(animation.GetType().Assembly == typeof(GameObject).Assembly ? gameAssembly : animation.GetType().Assembly))
			{
				if (animation.GetClip(name) == null) animation.AddClip(new AnimationClip { name = name, length = ClipLength }, name);
			}
		}

		internal static Assembly gameAssembly;

		/// <summary>The layout of the scene being built.</summary>
		internal static Dictionary<string, int> layout = new Dictionary<string, int>();

		[ModuleInitializer]
		internal static void Register()
		{
			Assembly own = typeof(MachineScene).Assembly;
			if (!PlayerHost.SearchAssemblies.Contains(own)) PlayerHost.SearchAssemblies.Add(own);
			// Every machine family of the game, every slot category (two digits).
			foreach (string family in new[] { "A0", "B0", "C0", "D0", "E0", "F0", "G0", "H0" })
			{
				for (int category = 0; category < 100; category++)
				{
					string scene = "MACHINE-" + family + category.ToString("00");
					if (!PlayerHost.SceneMap.ContainsKey(scene)) PlayerHost.SceneMap[scene] = typeof(MachineScene).FullName;
				}
			}
		}

		static string[] MenuParts(Type t)
		{
			AddComponentMenu m = t.GetCustomAttribute<AddComponentMenu>(false);
			return m == null || m.componentMenu == null ? new string[0] : m.componentMenu.Split('/');
		}

		static IEnumerable<Type> GameTypes()
		{
			foreach (Assembly a in PlayerHost.SearchAssemblies.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(x => x.GetName().Name == "Game")).Distinct())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
				{
					if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) yield return t;
				}
			}
		}

		/// <summary>The machine class and the variant's own classes of a scene ("MACHINE-A004": A0's machine, A004's classes).</summary>
		public static List<Type> StartClasses(string scene)
		{
			List<Type> result = new List<Type>();
			int dash = scene.LastIndexOf('-');
			if (dash < 0 || scene.Length < dash + 3) return result;
			string code = scene.Substring(dash + 1);
			string family = code.Substring(0, 2);
			List<Type> types = GameTypes().ToList();
			Type machine = types.FirstOrDefault(t => { string[] p = MenuParts(t); return p.Length >= 4 && p[1] == "SLOTS" && p[2] == family && p.Last().EndsWith("Machine", StringComparison.Ordinal); });
			if (machine != null) result.Add(machine);
			result.AddRange(types.Where(t => { string[] p = MenuParts(t); return p.Length >= 4 && p[1] == "SLOTS" && p[2] == family && p[3] == code && t != machine; }));
			return result;
		}

		void Awake()
		{
			string scene = EngineLoop.ActiveScene;
			List<Type> classes = StartClasses(scene);
			if (classes.Count == 0)
			{
				Debug.LogError("MachineScene: no classes for " + scene);
				return;
			}
			int dash = scene.LastIndexOf('-');
			gameAssembly = classes[0].Assembly;
			layout = new Dictionary<string, int>(Common);
			Dictionary<string, int> own;
			if (Layouts.TryGetValue(scene.Substring(dash + 1, 2), out own)) foreach (KeyValuePair<string, int> p in own) layout[p.Key] = p.Value;
			// The objects are made inactive, wired, then activated, so their Awake sees the references.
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
				if (go.GetComponent<Animation>() == null) AddClips(go.AddComponent<Animation>());
				Component c = go.AddComponent(type);
				if (c != null) Wire(c, 0);
				if (c != null) AddClipEvents(c);
			}
			Dictionary<string, Type[]> parts;
			if (Parts.TryGetValue(scene.Substring(dash + 1, 2), out parts)) AddParts(root, parts);
			AddButtons(root, scene.Substring(dash + 1, 2));
			root.SetActive(true);
		}

		/// <summary>Adds the parts to the objects the fields name; an animation added so gets a default clip.</summary>
		static void AddParts(GameObject root, Dictionary<string, Type[]> parts)
		{
			foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
			{
				foreach (FieldInfo f in SerializedFields(m.GetType()))
				{
					Type[] types;
					GameObject go = (f.GetValue(m) as GameObject) ?? (f.GetValue(m) as Component)?.gameObject;
					if (go == null || !parts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out types)) continue;
					foreach (Type t in types)
					{
						Component c = go.GetComponent(t);
						if (c == null && (c = go.AddComponent(t)) is Animation made) AddClips(made);
						if (c is Animation a && a.clip == null) a.clip = new AnimationClip { name = go.name, length = ClipLength };
					}
				}
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (f.IsPublic ? f.IsDefined(typeof(NonSerializedAttribute)) : !f.IsDefined(typeof(SerializeField))) continue;
					yield return f;
				}
			}
		}

		/// <summary>
		/// Gives the component what the scene would: a child object for each unset object or component
		/// reference (game widgets get the Animation component their clips play on), arrays sized by the
		/// layout, empty lists and strings.
		/// </summary>
		public static void Wire(Component component, int depth)
		{
			WireFields(component, component, component.GetType(), depth);
		}

		static object Make(Type t, Transform parent, string name, int depth)
		{
			if (t == typeof(AudioClip)) return BlankSounds ? new AudioClip { name = name, length = ClipLength } : null;
			if (t == typeof(GameObject))
			{
				GameObject child = new GameObject(name);
				child.transform.parent = parent;
				return child;
			}
			if (typeof(Transform).IsAssignableFrom(t))
			{
				GameObject child = new GameObject(name);
				child.transform.parent = parent;
				return child.transform;
			}
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract) return null;
				GameObject child = new GameObject(name);
				child.transform.parent = parent;
				if (t.Assembly != typeof(GameObject).Assembly && child.GetComponent<Animation>() == null && !typeof(Animation).IsAssignableFrom(t)) AddClips(child.AddComponent<Animation>());
				Component c = child.AddComponent(t);
				if (c is Animation made) AddClips(made);
				if (c != null) Wire(c, depth + 1);
				if (c != null) AddClipEvents(c);
				return c;
			}
			if (!t.IsPrimitive && !t.IsEnum && !t.IsArray && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object o = Activator.CreateInstance(t);
				WireFields(o, parent.GetComponent<Component>(), t, depth + 1);
				return o;
			}
			return null;
		}

		static void WireFields(object target, Component owner, Type type, int depth)
		{
			IEnumerable<FieldInfo> fields = typeof(Component).IsAssignableFrom(type) ? SerializedFields(type) : type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			foreach (FieldInfo f in fields)
			{
				object value = f.GetValue(target);
				Type t = f.FieldType;
				int count;
				bool sized = layout.TryGetValue(type.Name + "." + f.Name, out count);
				object given;
				if (Values.TryGetValue(f.DeclaringType.Name + "." + f.Name, out given))
				{
					f.SetValue(target, given);
					continue;
				}
				if (value != null && !(sized && value is Array a && a.Length == 0) && !(value is UnityEngine.Object uo && uo == null)) continue;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray)
				{
					Array array = Array.CreateInstance(t.GetElementType(), sized && depth < WireDepth ? count : 0);
					for (int i = 0; i < array.Length; i++)
					{
						object element = Make(t.GetElementType(), owner.transform, f.Name + i, depth);
						array.SetValue(element, i);
						// A reel knows its place among the reels.
						FieldInfo index = element == null ? null : SerializedFields(element.GetType()).FirstOrDefault(x => x.Name == "reelIndex" && x.FieldType == typeof(int));
						if (index != null && element is Component && (int)index.GetValue(element) < 0) index.SetValue(element, i);
					}
					f.SetValue(target, array);
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (t == typeof(AudioClip)) f.SetValue(target, Make(t, owner.transform, f.Name, depth));
				else if (t == typeof(AnimationClip))
				{
					// A clip the widget plays on its own Animation.
					AnimationClip clip = new AnimationClip { name = f.Name, length = ClipLength };
					f.SetValue(target, clip);
					Animation animation = owner.GetComponent<Animation>();
					if (animation != null) animation.AddClip(clip, clip.name);
				}
				else if (depth < WireDepth && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
				{
					object made = Make(t, owner.transform, f.Name, depth);
					if (made != null) f.SetValue(target, made);
				}
			}
		}
	}
}
