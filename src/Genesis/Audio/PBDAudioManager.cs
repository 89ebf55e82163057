/*
 * Switches background music between the base and bonus loops, stopping the other loop and pausing
 * 0.1 seconds before starting the requested one. IsPlaying reports whether a named sound is
 * active, reading the shared sound dictionary under its lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Audio;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic ;


namespace Genesis.Audio
{
	public class PBDAudioManager : EvsaVoAudioManager
	{
		private const string mc_sBaseLoopTrigger = "Music.BaseGame.1";		
		private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";				
		
		private const float mc_fInitialWait = 0.1f;
		private const float mc_fIntroTime = 2f;		

		public override void PlayBaseBGM()
		{
			// Cancels any pending switch so a newer request replaces one that has not yet started
			// its loop.
			StopAllCoroutines ();
			Coroutine routine   = StartCoroutine ("RunBGM");
		}
		
		public override void PlayBonusBGM()
		{
			StopAllCoroutines ();
			StartCoroutine ("RunBonusBGM");
		}
		
		IEnumerator RunBGM()
		{
			StopBGM (mc_sBonusLoopTrigger);
			yield return new WaitForSeconds(mc_fInitialWait);
			PlayBGM(mc_sBaseLoopTrigger, true);
		}
		
		IEnumerator RunBonusBGM()
		{
			StopBGM (mc_sBaseLoopTrigger);
			yield return new WaitForSeconds(mc_fInitialWait);
			PlayBGM (mc_sBonusLoopTrigger, true);
		}
		
		public override bool IsPlaying(string sName)
		{
			// The unlocked check skips the lock for absent names; the key is checked again under
			// the lock in case it was removed in between.
			if( m_dictActiveSounds.ContainsKey(sName) )
			{
				lock(m_oSoundLock)
				{
					if( m_dictActiveSounds.ContainsKey(sName) )
					{
						AudioSource src = m_dictActiveSounds[sName];
						return null != src && src.isPlaying;
					}
				}
			}
			return false;
		}
		
	}
}
