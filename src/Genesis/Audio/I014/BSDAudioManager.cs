using System.Collections;
using UnityEngine;

namespace Genesis.Audio.I014
{
	/// <summary>
	/// Slot specific audio manager switching between base game and bonus game music.
	/// </summary>
	public class BSDAudioManager : EvsaVoAudioManager
	{
		#region Member Variables
		private const string mc_sBaseLoopTrigger 		= "Music.BaseGame.Loop";
		private const string mc_sBonusLoopTrigger 		= "Music.Bonus.Loop";
		//
		private const float mc_fInitialWait	= 1f;
		private const float mc_fIntroTime	= 0.1f;
		#endregion

		#region IAudio interface

		/// <summary>
		/// 기존대로 있으면 무조건 덮어써버림
		/// </summary>
		/// <description>
		/// 1초 딜레이를 두고 playbgm (bg_base_lp)
		/// trigger name : Music.BaseGame.Loop
		/// </description>
		public override void PlayBaseBGM()
		{
			// Stopping every coroutine first cancels a pending bonus switch, so only the latest
			// music request runs.
			StopAllCoroutines();
			StartCoroutine( "RunBGM" );
		}
		
		/// <summary>
		/// 기존대로 있으면 무조건 덮어써버림
		/// </summary>
		/// <description>
		/// stop 후 playbgm(bg_bonus_lp)
		/// trigger name : Music.Bonus.Loop
		/// </description>
		public override void PlayBonusBGM()
		{
			StopAllCoroutines();
			// The returned coroutine handle is not used; the string name lets StopAllCoroutines
			// cancel it.
			Coroutine cor = StartCoroutine( "RunBonusBGM" );
		}
		
		#endregion
	 
		
		/// <summary>
		/// Stops Bonus BGM and runs the base loop after a delay
		/// </summary>
		/// <returns>The BG.</returns>
		IEnumerator RunBGM()
		{
 			// The base loop starts only after the one-second wait, so a bonus loop and base loop
 			// never overlap.
 			StopBGM( mc_sBonusLoopTrigger, false );
			yield return new WaitForSeconds( mc_fInitialWait );

			PlayBGM( mc_sBaseLoopTrigger, true );
		}
		
		
		/// <summary>
		/// Stops the base BGM and plays bonus BGM after a short delay
		/// </summary>
		/// <returns>The bonus BG.</returns>
		IEnumerator RunBonusBGM()
		{
 			// Bonus music uses the short 0.1 second gap instead of the one-second base wait.
 			StopBGM( mc_sBaseLoopTrigger, false );
			yield return new WaitForSeconds( mc_fIntroTime );
				
			PlayBGM( mc_sBonusLoopTrigger, true );
		}
	}
}
