/*
 * Chooses background music for the base game and the bonuses. PlayBaseBGM and PlayBonusBGM each
 * stop running coroutines and start one that stops the track recorded in BgmIsPlaying, waits, then
 * starts a looping track and records its key. SetBonusType sets which loop RunBonusBGM plays, so
 * it must be called before PlayBonusBGM.
 */
using System.Collections;
using UnityEngine;

namespace Genesis.Audio
{
	public class CTCAudioManager : EvsaVoAudioManager 
	{
		private const string mc_sBaseLoopTrigger	= "Music.BaseGame.1";
        private const float mc_fInitialWait         = 1f;
        private const float mc_fIntroTime           = 0f;


        /// <summary>
        /// Key of the track last started here, passed to StopBGM; it stays empty until music first
        /// plays.
        /// </summary>
        private string BgmIsPlaying                 = string.Empty;
		private string CurrentBonus			        = "Music.Bonus.Loop";

		public override void PlayBaseBGM()
		{
			// Cancels a start still waiting out its delay, so a quick switch cannot leave two
			// tracks started.
			StopAllCoroutines (); 
			StartCoroutine ("RunBGM"); 
		}

		public override void PlayBonusBGM()
		{		
			StopAllCoroutines (); 
			Coroutine Temp = StartCoroutine ("RunBonusBGM"); 
		}

		public void SetBonusType(int nBonus)
		{		
			// Values other than 0, 1 and 2 leave the previous choice unchanged.
			switch (nBonus) 
			{
			case 0: // Free Spin
				{
					CurrentBonus = "Music.Bonus.Loop";
					break;
				}
			case 1: // Hen Bonus - Wheel
				{
					CurrentBonus = "Music.Bonus.Wheel.Loop";
					break;
				}
			case 2: // Hen Bonus - Pick
				{
					CurrentBonus = "Music.Bonus.Pick.Loop";
					break;
				}
			}		
		}

		IEnumerator RunBGM()
		{
            // Stop current BGM immediately
            StopBGM(BgmIsPlaying,false);


            // Initial Wait
			yield return new WaitForSeconds(mc_fInitialWait); 	
			// Start BGM intro
			PlayBGM (mc_sBaseLoopTrigger, true);
            BgmIsPlaying = mc_sBaseLoopTrigger;
        }

		IEnumerator RunBonusBGM()
		{
            // Stop current BGM immediately
            StopBGM(BgmIsPlaying,false); 

            // Initial Time
			yield return new WaitForSeconds(mc_fIntroTime); 	
			// Start BGM intro
			PlayBGM (CurrentBonus, true);
            BgmIsPlaying = CurrentBonus;

		}
	}
}
