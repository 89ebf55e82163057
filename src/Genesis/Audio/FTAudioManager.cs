/*
 * Switches looping background music between base and bonus tracks by stopping the other loop,
 * waiting mc_fInitialWait and starting the requested loop, and reports whether a named sound is
 * playing.
 */
using System.Collections;

namespace Genesis.Audio
{
    public class FTAudioManager : EvsaVoAudioManager
    {


        private const string mc_sBaseLoopTrigger = "Music.BaseGame.1";
        private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

        private const float mc_fInitialWait = 0.0f, mc_fIntroTime = 0.0f;


        public override void PlayBaseBGM()
        {
            // Cancels any pending music switch so only the latest base or bonus request takes
            // effect.
            StopAllCoroutines();
            StartCoroutine("RunBGM");
        }
        
        public override void PlayBonusBGM()
        {
            StopAllCoroutines();
            StartCoroutine("RunBonusBGM");
        }
        
        IEnumerator RunBGM()
        {
            StopBGM(mc_sBonusLoopTrigger, false);
            
            yield return new UnityEngine.WaitForSeconds(mc_fInitialWait);
            
            PlayBGM(mc_sBaseLoopTrigger, true);

            yield break;
        }

        IEnumerator RunBonusBGM()
        {
            StopBGM(mc_sBaseLoopTrigger, false);
            
            yield return new UnityEngine.WaitForSeconds(mc_fInitialWait);

            PlayBGM(mc_sBonusLoopTrigger, true);

            yield break;
        }
        
        public override bool IsPlaying(string sName)
        {
            // Unlocked early exit; the key is checked again under m_oSoundLock before the source
            // is read, and a null or stopped source counts as not playing.
            if ( !m_dictActiveSounds.ContainsKey(sName) )
                return false;
            
            lock (m_oSoundLock)
            {
                if (m_dictActiveSounds.ContainsKey(sName))
                {
                    UnityEngine.AudioSource pSource = m_dictActiveSounds[sName];
                    return ((null != pSource) && pSource.isPlaying);
                }
            }

            return false;
        }
    }
}
