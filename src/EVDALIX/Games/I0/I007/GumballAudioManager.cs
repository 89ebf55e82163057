/*
 * Drives background music around one bonus loop trigger: base mode stops that loop, and bonus mode
 * starts it looping after an intro wait. Both calls first stop all coroutines on this component,
 * so requesting base music cancels a bonus start that is still waiting.
 */
using System.Collections;
using Genesis.Audio;
using UnityEngine;

namespace EVDALIX.Games.I0.I007
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I011/Audio Manager")]
    public class GumballAudioManager : EvsaVoAudioManager
    {
        private const float mc_fIntroTime = 0f;
        private string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

        public override void PlayBaseBGM()
        {
            StopAllCoroutines();
            StopBGM(mc_sBonusLoopTrigger, false);
        }

        public override void PlayBonusBGM()
        {
            StopAllCoroutines();
            StartCoroutine("RunBonusBGM");
        }

        private IEnumerator RunBonusBGM()
        {
            yield return new WaitForSeconds(mc_fIntroTime);

            PlayBGM(mc_sBonusLoopTrigger, true);
        }

        public override bool IsPlaying(string sName)
        {
            // The quick check outside the lock returns early, and the key is checked again inside
            // the lock because the entry may be removed in between.
            if (!m_dictActiveSounds.ContainsKey(sName))
                return false;

            lock(m_oSoundLock)
            {
                if (m_dictActiveSounds.ContainsKey(sName))
                {
                    AudioSource aSource = m_dictActiveSounds[sName];

                    return aSource != null && aSource.isPlaying;
                }
            }

            return false;
        }
    }
}
