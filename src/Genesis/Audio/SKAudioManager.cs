/*
 * Plays bonus music after a two-second lead-in. PlayBonusBGM starts a coroutine that waits, starts
 * the looping bonus track and then checks a stop flag every frame. Once PlayBaseBGM sets that
 * flag, the coroutine stops the loop.
 */
namespace Genesis.Audio
{
    using System.Collections;
    using UnityEngine;

    public class SKAudioManager : EvsaVoAudioManager
    {
        private bool m_bStopBonusLoop;
        private const float mc_fIntroTime = 2f;
        private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

        private IEnumerator RunBonusBGM()
        {
            // The flag is cleared first so that a stop request left over from an earlier bonus
            // does not end this one at once.
            this.m_bStopBonusLoop = false;
            yield return new WaitForSeconds(2f);
            this.PlayBGM("Music.Bonus.Loop", true);
            while (!this.m_bStopBonusLoop)
            {
                yield return true;
            }
            this.StopBGM("Music.Bonus.Loop", false);
            yield break;
        }

        public override void PlayBaseBGM()
        {
            this.m_bStopBonusLoop = true;
        }

        public override void PlayBonusBGM()
        {
            base.StartCoroutine("RunBonusBGM");
        }
    }
}
