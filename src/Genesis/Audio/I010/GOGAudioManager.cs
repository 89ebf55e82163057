/*
 * Switches background music between the base and bonus loops. It stops the other loop at once and
 * starts the new one after a short wait: 1 second for the base loop, 2 seconds for the bonus loop.
 */
using UnityEngine;
using System.Collections;

namespace Genesis.Audio.I010
{
    public class GOGAudioManager : EvsaVoAudioManager
    {
        private const string mc_sBaseLoopTrigger = "Music.BaseGame.Loop";
        private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";
        private const float mc_fInitialWait = 1f;
        private const float mc_fIntroTime = 2f;

        public override void PlayBaseBGM()
        {
            // Cancelling first drops any switch still waiting, so quick successive calls end on
            // the loop asked for last.
            StopAllCoroutines();
            Coroutine co = StartCoroutine("RunBGM");
        }

        public override void PlayBonusBGM()
        {
            StopAllCoroutines();
            Coroutine co = StartCoroutine("RunBonusBGM");
        }
        
        private IEnumerator RunBGM()
        {
            StopBGM(mc_sBonusLoopTrigger);
            yield return new WaitForSeconds(mc_fInitialWait);

            PlayBGM(mc_sBaseLoopTrigger, true);
        }

        private IEnumerator RunBonusBGM()
        {
            StopBGM(mc_sBaseLoopTrigger);
            yield return new WaitForSeconds(mc_fIntroTime);

            PlayBGM(mc_sBonusLoopTrigger, true);
        }
    }
}
