/*
 * Switches the background music between base and bonus loops. Each switch cancels any pending
 * switch and stops the other loop at once. It then starts its own loop after a delay: 10 seconds
 * for the base game, 2 for the bonus.
 */
using UnityEngine;
using System.Collections;

namespace Genesis.Audio
{
	public class OrionAudioManager : EvsaVoAudioManager
    {
        const string mc_sBaseLoopTrigger = "Music.BaseGame.1";
        const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";
        const float mc_fInitialWait = 10f;
        const float mc_fIntroTime = 2f;

		public override void PlayBaseBGM ()
		{
			StopAllCoroutines();
			// Started by name; the StopAllCoroutines call just before cancels any earlier start
			// still waiting, so only the latest request plays.
			StartCoroutine("RunBGM");       
		}
		
		public override void PlayBonusBGM ()
		{
			StopAllCoroutines();
			StartCoroutine("RunBonusBGM");
		}
		
		private IEnumerator RunBGM ()
		{
			StopBGM(mc_sBonusLoopTrigger, false);
            yield return new WaitForSeconds(mc_fInitialWait);

            PlayBGM(mc_sBaseLoopTrigger, true);
		}
		
		private IEnumerator RunBonusBGM ()
		{
			StopBGM(mc_sBaseLoopTrigger, false);
            yield return new WaitForSeconds(mc_fIntroTime);

            PlayBGM(mc_sBonusLoopTrigger, true);
        }
	}
}
