/*
 * Switches background music between the feature-selecting loop, the weather-specific bonus loop
 * and the base game. SetWeather picks which bonus loop trigger is used. PlayBonusBGM stops the
 * selecting loop and starts a coroutine that waits the intro time and then plays the current bonus
 * loop. Each play method first stops all coroutines, so a pending bonus start cannot fire after a
 * later switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis;
using Genesis.Presentation;
using Genesis.Audio;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I007
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I007/Audio Manager")]
	public class TWAudioManager : EvsaVoAudioManager
	{
		private const float mc_fIntroTime = 0.0f;

		private string mc_sSelectingLoopTrigger = "TW.Selecting.Loop";
		/// <summary>
		/// Overwritten by SetWeather; an unmatched weather such as eUnKnow keeps the previous
		/// trigger.
		/// </summary>
		private string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

		public override void PlayBaseBGM()
		{
			StopAllCoroutines ();
			// Stops whichever bonus trigger is current when this runs.
			StopBGM (mc_sBonusLoopTrigger, false);
		}

		public void SetWeather(TWWeathers.E_Weather eWeather)
		{
			switch (eWeather) {
			case TWWeathers.E_Weather.eRaining:
				mc_sBonusLoopTrigger = "Music.Bonus.Rain.Loop";
				break;
			case TWWeathers.E_Weather.eSnowing:
				mc_sBonusLoopTrigger = "Music.Bonus.Snow.Loop";
				break;
			case TWWeathers.E_Weather.eSunny:
				mc_sBonusLoopTrigger = "Music.Bonus.Sun.Loop";
				break;
			case TWWeathers.E_Weather.eWindy:
				mc_sBonusLoopTrigger = "Music.Bonus.Wind.Loop";
				break;
			}
		}

		public override void PlayBonusBGM()
		{
			StopAllCoroutines ();
			StopBGM (mc_sSelectingLoopTrigger, false);
			StartCoroutine("RunBonusBGM");
		}


		IEnumerator RunBonusBGM()
		{
			// With mc_fIntroTime at 0 the loop still starts one frame later, not immediately.
			yield return new WaitForSeconds (mc_fIntroTime);

			PlayBGM (mc_sBonusLoopTrigger, true);
		}

		public void PlaySelectingBGM()
		{
			StopAllCoroutines ();
			PlayBGM (mc_sSelectingLoopTrigger, true);
		}
	}
}
