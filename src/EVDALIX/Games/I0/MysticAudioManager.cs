namespace EVDALIX.Games.I0
{
	using UnityEngine;
	using System.Collections;
	using Genesis.Audio;

	//-----------------------------------------------------------------------------
	// AudioManager
	//-----------------------------------------------------------------------------
	[ AddComponentMenu( "EVDALIX/SLOTS/I0/I008/Audio Manager" ) ]
	public class MysticAudioManager : EvsaVoAudioManager
	{
		#region Defines
		//-----------------------------------------------------------------------------
		// Defines
		//-----------------------------------------------------------------------------
		// Base BGM play setting time
		private const float mc_fInitialWait = 5f;
		// Bonus Music intro play time
		private const float mc_fIntroTime = 6f;
		private const string mc_sBaseLoopTrigger = "Music.BaseGame.1";
		private const string mc_sBonusIntroTrigger = "Music.Bonus.Intro";
		private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";
		private const string mc_sBonusOutroTrigger = "Music.Bonus.Outro";
		#endregion

		protected bool m_bStopBonusLoop;

		#region Public Methods
		#region BGM
		/// <summary>
		/// Plays the base BGM.
		/// </summary>
		public override void PlayBaseBGM()
		{	
			// Signals a running bonus loop coroutine to leave its wait and play the outro.
			m_bStopBonusLoop = true;
			Coroutine Coroutine	= StartCoroutine( "RunBGM" );
		}

		/// <summary>
		/// Plays the bonus BGM.
		/// </summary>
		public override void PlayBonusBGM()
		{
			// Cancels a pending base-music start so it cannot begin during the bonus.
			StopAllCoroutines();
			Coroutine Coroutine	= StartCoroutine( "RunBonusBGM" );
		}

		private IEnumerator RunBGM()
		{
			// Stop Bonus Background Music
			StopBGM( mc_sBonusLoopTrigger, false );
			// Wait before starting the base music
			yield return new WaitForSeconds( mc_fInitialWait );
			// Play Base Scene Background Music
			PlayBGM( mc_sBaseLoopTrigger, true );
		}

		private IEnumerator RunBonusBGM()
		{
			// Stop Base Scene Background music
			StopBGM( mc_sBaseLoopTrigger, false );

			m_bStopBonusLoop = false;
			// Play Bonus Background music start
			PlayBGM( mc_sBonusIntroTrigger,  false );

			// The intro is expected to last this long; the loop starts afterwards regardless of
			// the clip's real length.
			yield return new WaitForSeconds( mc_fIntroTime );

			// Play Bonus Background music loop
			PlayBGM( mc_sBonusLoopTrigger, true );

			// Polls once per frame until PlayBaseBGM sets the flag.
			while( m_bStopBonusLoop != true )
			{
				yield return true;
			}

			StopBGM( mc_sBonusLoopTrigger, false );
			PlayBGM( mc_sBonusOutroTrigger, false );

			yield break;
		}
		#endregion
		#endregion
	}
}
