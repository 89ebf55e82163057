/*
 * Lets animation events on a G0 widget play an AudioClip through the shared SoundSystem.
 * TriggerPlaySound only forwards to PlaySoundFX.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu ("EVDALIX/SLOTS/G0/G000/Sound Trigger")]
	public class SlotSoundTrigger : UIBaseWidget
	{
		public void PlaySoundFX (AudioClip sound)
		{
			SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(sound, 0f, false, false, false, 1f, 1f);
		}

		public void TriggerPlaySound (AudioClip sound)
		{
			PlaySoundFX(sound);
		}
	}
}
