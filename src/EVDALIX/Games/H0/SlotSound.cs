/*
 * Plays and stops game sounds by SoundName through the shared SoundSystem. Awake turns the
 * inspector array of SoundInfo entries into a dictionary keyed by name. PlaySound and StopSound
 * look a name up and send it as an effect or as a background track, according to its type. Integer
 * overloads let inspector-wired events pass the enum as a number.
 */
using UnityEngine;
using System.Collections.Generic;
using EVDALIX.Tools;

namespace EVDALIX.Games.H0
{
	/// <summary>
	/// Inspector entry tying one clip to a name, a playback type and a looping flag.
	/// </summary>
	[System.Serializable]
	public class SoundInfo
	{
		[SerializeField]
		public AudioClip clip;

		[SerializeField]
		public SoundName name;

		[SerializeField]
		public SoundType type;

		[SerializeField]
		public bool loop;

	}

	public class SlotSound : SingletonMonoBehaviour<SlotSound>
	{
		[SerializeField]
		SoundInfo[] soundInfoList;
		Dictionary<SoundName, SoundInfo> clipList = new Dictionary<SoundName, SoundInfo>();

        public SoundSystem SoundSystem { get { return SingletonNetwork<SoundSystem>.Instance; } }
		public SlotMachine SlotMachine { get { return UI.UIBaseLayout<GameMain>.Instance as SlotMachine; } }

		void Awake()
		{
			if (soundInfoList == null)
				return;

			// Dictionary.Add throws on a repeated key, so each SoundName may appear only once in
			// the array. A duplicate stops Awake before Initialize runs.
			for (int i = 0; i < soundInfoList.Length; ++i)
				clipList.Add(soundInfoList[i].name, soundInfoList[i]);

			Instance.Initialize();
		}

		protected override void OnDestroy()
		{
			// Stops every playing effect and background track when this manager is destroyed.
			StopAllSound();
			base.OnDestroy();
		}

        /// <summary>
        /// The cast does not check that the number is a defined SoundName. An undefined value is
        /// not found in the dictionary and is only logged.
        /// </summary>
        [EnumActionAttribute(typeof(SoundName))]
        public void PlaySound(int name)
        {
            PlaySound((SoundName)name);
        }

		public void PlaySound(SoundName name)
		{
			if (clipList.ContainsKey(name))
			{
				SoundInfo sound = clipList[name];
				switch (sound.type)
				{
				case SoundType.EFX:
					SoundSystem.PlaySoundEFX(sound.clip, loop:sound.loop);
					break;
				case SoundType.BGM:
					// The current background track is stopped before the new one starts, so
					// background tracks replace each other instead of layering.
					SoundSystem.StopSoundBGM(true);
					AudioSource audio =	SoundSystem.PlaySoundBGM(sound.clip, loop:sound.loop);
					break;
				}
			}
			else
			{
				// An unknown name is logged with the calling method's name instead of throwing. A
				// known entry whose type is neither EFX nor BGM does nothing.
				CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, name.ToString());
			}

		}

        [EnumActionAttribute(typeof(SoundName))]
        public void StopSound(int name)
        {
            StopSound((SoundName)name);
        }

		public void StopAllSound()
		{
			SoundSystem.StopSoundEFX(false);
			SoundSystem.StopSoundBGM(false);
		}

		/// <summary>
		/// Unlike PlaySound, this ignores unknown names without logging.
		/// </summary>
		public void StopSound(SoundName name)
		{
			if (clipList.ContainsKey(name))
			{
				SoundInfo sound = clipList[name];
				switch (sound.type)
				{
				case SoundType.EFX:
					SoundSystem.StopSoundEFX(sound.clip, true);
					break;
				case SoundType.BGM:
					SoundSystem.StopSoundBGM(sound.clip, true);
					break;
				}
			}
		}
	}
}
