/*
 * Plays looping background music for the base game or the bonus game, one loop at a time. Each
 * public call stops every coroutine on this component before it starts its own sequence, so
 * switching cancels a start that is still waiting. Each sequence stops the other loop, waits, and
 * then plays its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Genesis.Audio
{
    public class SPWAudioManager : EvsaVoAudioManager
    {
        private const string mc_sBaseLoopTrigger = "Music.BaseGame.1";
        private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";
       

        private const float mc_fInitialWait = 1f;
        private const float mc_fIntroTime = 0f;

        public override void PlayBaseBGM()
        {
            this.StopAllCoroutines();
            Coroutine coInit = this.StartCoroutine("RunBGM");
        }

        public override void PlayBonusBGM()
        {
            this.StopAllCoroutines();
            Coroutine coInit = this.StartCoroutine("RunBonusBGM");
        }

    
        public override bool IsPlaying(string sName)
        {
            // A quick check runs without the lock, and the key is checked again under m_oSoundLock
            // because the entry can be removed in between; a null source counts as not playing.
            if (false == m_dictActiveSounds.ContainsKey(sName))
            {
                return false;
            }

            lock (m_oSoundLock)
            {
                if (true == m_dictActiveSounds.ContainsKey(sName))
                {
                    AudioSource oSource = m_dictActiveSounds[sName];
                    return (null != oSource) ? oSource.isPlaying : false;
                }
            }
            return false;
        }

        IEnumerator RunBGM()
        {
            StopBGM(mc_sBonusLoopTrigger, false);
            yield return new WaitForSeconds(mc_fInitialWait);
            PlayBGM(mc_sBaseLoopTrigger, true);
        }

        IEnumerator RunBonusBGM()
        {
            // The bonus wait is zero, but the coroutine still yields once before the loop starts.
            StopBGM(mc_sBaseLoopTrigger, false);
            yield return new WaitForSeconds(mc_fIntroTime);
            PlayBGM(mc_sBonusLoopTrigger, true);
        }
    }
}
