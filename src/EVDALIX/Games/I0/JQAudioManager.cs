/*
 * Switches the looping background music between base game and bonus. Each request cancels any
 * pending switch, stops the other loop at once, waits, then starts its own loop.
 */
using UnityEngine;
using System.Collections;
using Genesis.Audio;

namespace EVDALIX.Games.I0 {

	[AddComponentMenu("EVDALIX/SLOTS/I0/I006/Audio Manager")]
	public class JQAudioManager : EvsaVoAudioManager {

		const string mc_sBaseLoopTrigger   = "Music.BaseGame.1";
		const string mc_sBonusLoopTrigger  = "Music.Bonus.Loop";

		const float  mc_fInitialWait = 0.0f;
		/// <summary>
		/// The bonus loop starts three seconds after the base loop stops; the base loop restarts
		/// with no delay.
		/// </summary>
		const float  mc_fIntroTime   = 3.0f;

		public override void PlayBaseBGM() {
			StopAllCoroutines();
			StartCoroutine( "RunBGM" );
		}

		public override void PlayBonusBGM() {
			StopAllCoroutines();
			StartCoroutine( "RunBonusBGM" );
		}

		IEnumerator RunBGM() {

			StopBGM( mc_sBonusLoopTrigger, false );

			yield return new WaitForSeconds(mc_fInitialWait);

			PlayBGM( mc_sBaseLoopTrigger, true );
		}

		IEnumerator RunBonusBGM() {
			
			StopBGM( mc_sBaseLoopTrigger, false );
			
			yield return new WaitForSeconds(mc_fIntroTime);
			
			PlayBGM( mc_sBonusLoopTrigger, true );
		}
	    
	}
}
