/*
 * Handles this game's music on top of EvsaVoAudioManager. Switching to base or bonus music stops
 * the other loop at once and starts the new loop after a one-second wait inside a coroutine.
 * IsPlaying reports whether the AudioSource stored under a name is playing. Each switch first
 * calls StopAllCoroutines, which cancels any delayed start still waiting, so only the most recent
 * request plays.
 */
using UnityEngine;
using Genesis.Audio;
using System.Collections.Generic;
using System.Collections;

namespace Genesis.Audio
{
    

	public class Bit8AudioManager : EvsaVoAudioManager {

        private const string mc_sBaseLoopTrigger = "Music.BaseGame.1";
        private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

        // 전체적으로 여러번 Play되지 않도록..
        // 배경음도 재생하는 Play을 바로 실행하지 않고 delay 걸어줌.
        private const float mc_fInitialWait = 1.0f;     // UIOpen등..
        private const float mc_fIntroTime = 1.0f;

		#region IGenericAudioManager
		/// <summary>
		/// OPTIONAL: Play the normal game background music.
		/// </summary>
        public override void PlayBaseBGM()
        {
            StopAllCoroutines();
            Coroutine cObj = StartCoroutine("RunBGM");
        }
		/// <summary>
		/// OPTIONAL: Play the bonus game background music.
		/// </summary>
        public override void PlayBonusBGM()
        {
            StopAllCoroutines();

            Coroutine cObj = StartCoroutine("RunBonusBGM");            
        }

        /// <summary>
        /// The first check skips the lock when the name is absent. The check is repeated inside the
        /// lock because the dictionary may change in between. A missing or destroyed source counts
        /// as not playing.
        /// </summary>
        public override bool IsPlaying(string sName)
        {
            if (!m_dictActiveSounds.ContainsKey(sName))
                return false;

            lock (m_oSoundLock)
            {
                if (m_dictActiveSounds.ContainsKey(sName))
                {
                    AudioSource oSrc = m_dictActiveSounds[sName];

                    if (oSrc == null)
                        return false;

                    return oSrc.isPlaying;
                }
                
            }
                         
            return false;                                    
        }
		#endregion

        private IEnumerator RunBGM() 
        {            
            // Bonusgame -> Basegame으로 넘어가는 음악 처리..
            StopBGM(mc_sBonusLoopTrigger, false);

            // Stopping the old loop happens before the wait and starting the new one after it, so
            // during the wait no loop plays.
            yield return new WaitForSeconds(mc_fInitialWait);
            PlayBGM(mc_sBaseLoopTrigger, true);
        }

        private IEnumerator RunBonusBGM() 
        {                                    
            // Basegame -> Bonusgame으로 넘어가는 음악 처리..
            StopBGM(mc_sBaseLoopTrigger, false);

            yield return new WaitForSeconds(mc_fInitialWait);            
            PlayBGM(mc_sBonusLoopTrigger, true);                       
        }
    }		
}
