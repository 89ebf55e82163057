/*
 * Bonus music waits two seconds and then plays a looping track; a coroutine checks a flag once per
 * frame and stops the track when PlayBaseBGM sets that flag.
 */
using System.Collections;
using UnityEngine;
namespace Genesis.Audio
{
    public class RDWAudioManager : EvsaVoAudioManager
    {
        private const float mc_fIntroTime = 2f;
        private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

        private bool m_bStopBonusLoop;
        public override void PlayBaseBGM()
        {
            // If this runs during the two-second wait, the loop track still starts and is then
            // stopped in that same frame.
            m_bStopBonusLoop = true;
        }
        public override void PlayBonusBGM()
        {
            StartCoroutine("RunBonusBGM");
        }
        IEnumerator RunBonusBGM()
        {
            m_bStopBonusLoop = false;
            yield return new WaitForSeconds(mc_fIntroTime);            
            PlayBGM(mc_sBonusLoopTrigger, true);
            while (!m_bStopBonusLoop)
            {
                yield return true;
            }
            StopBGM(mc_sBonusLoopTrigger);
        }
    }
}
