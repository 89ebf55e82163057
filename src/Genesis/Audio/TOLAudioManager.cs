/*
 * Sequences bonus music with coroutines. PlayBonusBGM plays the intro, waits mc_fIntroTime and
 * then loops the loop track. StopBonusBGM stops the loop, waits half a second and plays the outro
 * once. Each public entry point first stops all running coroutines so that a pending step cannot
 * fire late, and PlayBaseBGM does only that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVDALIX;
using Genesis.Util;

namespace Genesis.Audio
{
    public class TOLAudioManager : EvsaVoAudioManager
    {
        const string mc_sBonusIntroTrigger = "Music.Bonus.Intro";
        const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";
        const string mc_sBonusOutroTrigger = "Music.Bonus.Outro";
        const float mc_fInitialWait = 10.0f;
        const float mc_fIntroTime = 1.50f;

        public override void PlayBaseBGM()
        {
            StopAllCoroutines();
        }

        public void StopBonusBGM()
        {
            StopAllCoroutines();
            var cor = StartCoroutine("RunStopBonusBGM");
        }

        IEnumerator RunStopBonusBGM()
        {
            StopBGM(mc_sBonusLoopTrigger, true);
            yield return new WaitForSeconds(0.5f);
            PlayBGM(mc_sBonusOutroTrigger, false);
            yield break;
        }

        public override void PlayBonusBGM()
        {
            StopAllCoroutines();
            StartCoroutine("RunBonusBGM");
        }

        IEnumerator RunBonusBGM()
        {
            PlayBGM(mc_sBonusIntroTrigger, false);
            yield return new WaitForSeconds(mc_fIntroTime);
            PlayBGM(mc_sBonusLoopTrigger, true);
            yield break;
        }
    }
}
