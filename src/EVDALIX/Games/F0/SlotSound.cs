/*
 * Maps sound names to inspector entries and sends play and stop requests to the shared sound
 * system, choosing the effect or music calls by each entry's type. Awake fills the lookup from the
 * inspector array, so play and stop calls made before Awake find nothing. A music entry first
 * stops the current music and then starts its clip, while an effect entry starts directly.
 * Destroying the object calls the sound system's effect and music stop methods before the base
 * teardown.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;
using System.Collections.Generic;

namespace EVDALIX.Games.F0
{
	//-------------------------------------------------------------
	/// <summary>
	/// Slot sound. version 0.4 ////2018.11.09 수정
	/// 
	/// method     PlaySound( SoundName name )
	/// 게임 소리를 플레이 한다 <br/>
	/// parameter : SoundName.name
	/// 
	/// method     StopSound( SoundName name )
	/// 게임 소리를 정지한다
	/// parameter : SoundName.name
	/// </summary>  
	public class SlotSound : SingletonMonoBehaviour<SlotSound>
	{
		//---------------------------------------------------------
		#region #references
		[SerializeField] SoundInfo[] soundInfoList;

		/// <summary>
		/// Filled once in Awake and keyed by each entry's name; a name with no entry is logged by
		/// PlaySound and ignored by StopSound.
		/// </summary>
		Dictionary<SoundName, SoundInfo> clipList = new Dictionary<SoundName, SoundInfo>();
		#endregion


		//---------------------------------------------------------
		#region #database
		public SoundSystem SoundSystem
		{
			get { return SoundSystem.Instance; }
		}

		public SlotMachine SlotMachine
		{
			get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}
		#endregion


		//---------------------------------------------------------
		#region #unity methods
		void Awake()
		{
			// With no inspector array the lookup stays empty and Initialize is not called.
			if(soundInfoList == null)
				return;

			for(int i = 0; i < soundInfoList.Length; i++)
			{
				// Dictionary.Add throws on a repeated key, so two entries with the same name stop
				// the loop at the second one and skip Initialize.
				clipList.Add(soundInfoList[i].name, soundInfoList[i]);
			}

			Instance.Initialize();
		}

		protected override void OnDestroy()
		{
			StopAllSound();
			base.OnDestroy();
		}
		#endregion


		//---------------------------------------------------------
		#region #public methods
		[EnumAction(typeof(SoundName))]
		public void PlaySound(int name)
		{
			// Int overload for callers that pass the enum as a number; the value is cast without a
			// range check, so an undefined number simply misses the lookup and is logged.
			PlaySound((SoundName) name);
		}

		public void PlaySound(SoundName name)
		{
			if(clipList.ContainsKey(name))
			{
				SoundInfo info = clipList[name];
				switch(info.type)
				{
					case SoundType.EFX:
						SoundSystem.PlaySoundEFX(info.clip, 0.0f, info.loop);
						break;

					case SoundType.BGM:
						// Music is stopped first so a new music entry takes over from the current
						// one; the effect case skips this step.
						SoundSystem.StopSoundBGM(true);
						SoundSystem.PlaySoundBGM(info.clip, 0.0f, info.loop);
						break;
				}
			}
			else
			{
				// Names with no entry are only logged, with this method's name as context.
				CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, name.ToString());
			}
		}

		[EnumAction(typeof(SoundName))]
		public void StopSound(int name)
		{
			StopSound((SoundName) name);
		}

		public void StopAllSound()
		{
			SoundSystem.StopSoundEFX(false);
			SoundSystem.StopSoundBGM(false);
		}

		public void StopSound(SoundName name)
		{
			// Unknown names are ignored here without logging, and the stop targets the entry's own
			// clip rather than all sounds of its type.
			if(clipList.ContainsKey(name))
			{
				SoundInfo info = clipList[name];
				switch(info.type)
				{
					case SoundType.EFX:
						SoundSystem.StopSoundEFX(info.clip, true);
						break;

					case SoundType.BGM:
						SoundSystem.StopSoundBGM(info.clip, true);
						break;
				}
			}
		}
		#endregion
	} //  class SlotSound

} // namespace EVDALIX.Games.F0
