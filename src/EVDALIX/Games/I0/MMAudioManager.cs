/*
 * Runs the slot's background music as two coroutines. The base routine starts an ambient sound,
 * then cycles three tracks. The bonus routine silences those, plays an intro, holds a loop and
 * ends with an outro. PlayBaseBGM raises m_bStopBonusLoop to release the bonus loop. RunBonusBGM
 * halts RunBGM by name, which works only because RunBGM is started with a string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Genesis.Audio;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Audio Manager")]
	public class MMAudioManager : EvsaVoAudioManager 
	{
		#region Constants
		protected const string mc_sAmbientSoundTrigger = "Music.Ambient";

		protected const float mc_fIntroTime = 6f;
		protected const string mc_sBonusIntroTrigger = "Music.Bonus.Intro";
		protected const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";
		protected const string mc_sBonusOutroTrigger = "Music.Bonus.Outro";

		/// <summary>
		/// Seconds of ambient sound alone before the first base track starts.
		/// </summary>
		protected const float mc_fInitialWait = 10f;
		protected const float mc_fPlayInterval = 55f;
		protected const float mc_fRandomFactor = 5f;

		protected readonly List<string> mc_lsBaseMusic = new List<string>{
			"Music.BaseGame.1",
			"Music.BaseGame.2",
			"Music.BaseGame.3"
		};
		#endregion

		#region Member Variables
		protected int m_nCurrentBGM;
		protected bool m_bStopBonusLoop;
		#endregion

		public override void PlayBaseBGM()
		{
			m_bStopBonusLoop = true;

			StartCoroutine("RunBGM");
		}

		public override void PlayBonusBGM ()
		{
			Coroutine coRun = StartCoroutine("RunBonusBGM");
		}

		protected IEnumerator RunBGM()
		{
			m_nCurrentBGM = 0;

			// Play ambient sound
			PlayBGM(mc_sAmbientSoundTrigger, true);

			yield return new WaitForSeconds(mc_fInitialWait);

			while(true)
			{			        
				// Post-increment then modulo walks 0, 1, 2, 0. After the third track the index 3
				// wraps to 0.
				string sBGM = mc_lsBaseMusic[m_nCurrentBGM++];
				m_nCurrentBGM = m_nCurrentBGM % mc_lsBaseMusic.Count;

				PlayBGM(sBGM, false);

				yield return new WaitForSeconds(60f);
			}
		}

		protected IEnumerator RunBonusBGM()
		{
			// Stop base loop
			StopCoroutine("RunBGM");

			// Cleared here so a flag left set by an earlier PlayBaseBGM does not end this new loop
			// at once.
			m_bStopBonusLoop = false;

			StopBGM(mc_sAmbientSoundTrigger, false);

			int i;
			string sBaseBGM;
			for(i = 0; i < mc_lsBaseMusic.Count; ++i)
			{
				sBaseBGM = mc_lsBaseMusic[i];

				StopBGM(sBaseBGM, false);
			}

			// Play bonus BGM
			PlayBGM(mc_sBonusIntroTrigger);

			// Wait till intro is finished
			yield return new WaitForSeconds(mc_fIntroTime);

			// Now we're in loop!
			PlayBGM(mc_sBonusLoopTrigger, true);

			// Do not do anything until otherwise specified
			while (!m_bStopBonusLoop)
			{
				// Waits one frame per check. If PlayBaseBGM ran during the intro wait, the loop
				// stops on the same frame it started, and the outro follows.
				yield return true;
			}

			// End BGM loop
			StopBGM(mc_sBonusLoopTrigger, false);

			// Play outro
			PlayBGM(mc_sBonusOutroTrigger);	
		}
	}
}
