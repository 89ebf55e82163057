/*
 * Plays the big-win presentation. StartBigWin rates the win against the total bet, picks one of
 * three tiers and starts that tier's coroutine. The coroutine raises BigWinStart, starts the sound
 * and the counting number, runs the title animation alongside a timed coin shower, and raises
 * BigWinComplete when the shower ends. The tiers differ only in their title animation and timings.
 * StopBigWin tears everything down at any point, and Awake calls it so the presentation starts
 * hidden. m_BigWinDelay, read from the title animator, drives both GetBigWinDelay and how fast the
 * money text counts.
 */
using UnityEngine;
using System.Collections;

using Genesis.Audio;
using Genesis.Presentation.Wincycle.BigWin;

namespace EVDALIX.Games.I0
{
	using EVDALIX.UI;

	/// <summary>
	/// Big win controller / Pony Bounce Dazzle (PBD)
	/// </summary>
	public class PBDBigWinController : BigWinController
	{
		// Big Win Titles with Symbol
		[SerializeField] Animator amiBigWinTitle = null;
		[SerializeField] UIMoneySpriteText UIMoney = null;
		[SerializeField] ParticleSystem CoinEmitter = null;
		[SerializeField] Camera camPresentation = null;
		[SerializeField] UITexture texPresentation;


		/// <summary>
		/// Tier constants read by BigWinLevel0; the class is declared abstract only to hold consts.
		/// </summary>
		abstract class Level0
		{
			public const float CoinShowerTime = 1.3f; 	// Coin animation / CoinShower
			public const float TitleStayTime = 1.7f;	// Animatin duration together
			public const string AnimationName = "PBDBigWin";
			public const string Sound = "Win.BigWin";
		}

		abstract class Level1
		{
			public const float CoinShowerTime = 1.5f; 
			public const float TitleStayTime = 2.2f;
			public const string AnimationName = "PBDExtremeWin";
			public const string Sound = "Win.BigWin";
		}

		abstract class Level2
		{
			public const float CoinShowerTime = 1.5f; 
			public const float TitleStayTime = 2.2f;
			public const string AnimationName = "PBDUltraWin";
			public const string Sound = "Win.BigWin";
		}
			
		// 연출시작
		public override bool StartBigWin(long nWin , long nTotalBet)
		{			
			// 승비구간 체크
			float fWinRatio = nWin / (float)nTotalBet;
			// Counts how many thresholds in BigWinRatios the ratio reaches, minus one, so with
			// ratios 10, 25, 50 a win of 30 times the bet reaches two and gives level 1. A zero
			// bet gives infinity for a positive win, which reaches every threshold, and NaN for a
			// zero win, which reaches none.
			int nLevel = -1;
			for( int i = 0; i < BigWinRatios.Count; ++i )
			{
				if(fWinRatio >= BigWinRatios[i])
				{				
					nLevel++;
				}
			}
			if( nLevel >= 0 &&
				null != amiBigWinTitle )
			{				
				// m_BigWinDelay is recomputed on every start from the animator's current state
				// length, doubled, which also changes the counting speed set in ShowWinBigNumber.
				amiBigWinTitle.gameObject.SetActive(true);
				// Title done , Time to make numbers running!
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2; // This variable will be used from other class
			}

			// Any level above 2 also falls to the top tier; -1 starts nothing and the method
			// returns false.
			switch(nLevel)
			{
				case -1: break;
				case 0: StartCoroutine(BigWinLevel0(nWin, nTotalBet)); break;
				case 1: StartCoroutine(BigWinLevel1(nWin, nTotalBet)); break;
				default: StartCoroutine(BigWinLevel2(nWin, nTotalBet)); break;
			}

			return nLevel >= 0;
		}

		void Awake()
		{	
			// Fixed extra wait that GetBigWinDelay adds to m_BigWinDelay.
			m_BigWinTitleStopDelay = 2.0f;
			if( null != amiBigWinTitle )
			{
				amiBigWinTitle.StopPlayback();
				// Title done , Time to make numbers running!
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2; // This variable will be used from other class
			}			
			if (null != CoinEmitter)
				CoinEmitter.Stop();
			// Runs the full teardown once so that camera, texture, title and number all start
			// disabled.
			StopBigWin();
		}

		public override void StopBigWin()
		{
			// added this for safety of sound.
			AudioManager soundManager = AudioManager.Get();
			if( null != soundManager )
			{
				// If play this, Sound can be continued after playback is done.
				if( true == soundManager.IsPlaying( "Win.BigWin" ) )
				{
					soundManager.StopSound( "Win.BigWin" );
				}
			}

			// remove all co-routines.
			StopAllCoroutines ();
			// StopAllCoroutines has already ended any running tier, coin shower and title
			// coroutines, so BigWinComplete is not raised for an interrupted win; the shower,
			// camera and texture are switched off here directly.
			if (null != CoinEmitter)
				CoinEmitter.Stop();
			if( camPresentation != null)
			{
				camPresentation.enabled = false;
			}
			if( texPresentation != null )
			{
				texPresentation.enabled = false;
			}
			if( null != amiBigWinTitle )
			{
				amiBigWinTitle.gameObject.SetActive( false );
				amiBigWinTitle.Stop();
			}
			ShowWinBigNumber(false, 0 );
		}			

		// 0레벨 연출
		IEnumerator RunCoinShower( float fSeconds )
		{			
			// Half-second lead-in before coins start. Without an emitter the coroutine still waits
			// the shower time, so the caller's BigWinComplete keeps roughly the same timing, minus
			// the one-second tail.
			yield return new WaitForSeconds(0.5f);			
			if(null == CoinEmitter)
				{
					yield return new WaitForSeconds (fSeconds);
					yield break;
				}

			// With an emitter the whole run takes 0.5 + fSeconds + 1.0 seconds, for example 2.8 s
			// for Level0 and 3.0 s for the other tiers.
			CoinEmitter.Play();

			if( camPresentation != null)
			{
				camPresentation.enabled = true;
			}
			if( texPresentation != null )
			{
				texPresentation.enabled = true;
			}

			yield return new WaitForSeconds(fSeconds);			

			CoinEmitter.Stop();
			// delay a little more for showing the last coin shower
			yield return new WaitForSeconds(1.0f);

			if( camPresentation != null)
			{
				camPresentation.enabled = false;
			}

			if( texPresentation != null )
			{
				texPresentation.enabled = false;
			}
		}		
		/// <summary>
		/// The title runs in parallel and is not awaited; completion follows the coin shower only.
		/// Here the title takes 1.0 + 1.7 = 2.7 s against a 2.8 s shower.
		/// </summary>
		IEnumerator BigWinLevel0(long nWin , long nTotalBet)
		{	
			if( null != BigWinStart ) BigWinStart( this, System.EventArgs.Empty );

			// Sound Play
			AudioManager soundManager = AudioManager.Get();
			if( null != soundManager )
			{
				soundManager.Play( "Win.BigWin" );
			}
			
			// 보너스 카운트를 움직인다.
			ShowWinBigNumber(true, nWin);

			// 박스를 켜자
			StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime ) );			

			// 코인샤워
			yield return StartCoroutine( RunCoinShower( Level0.CoinShowerTime ) );
			
			if( null != BigWinComplete ) BigWinComplete( this, System.EventArgs.Empty );
		}

		// 1레벨 연출
		IEnumerator BigWinLevel1(long nWin , long nTotalBet)
		{	
			// Same flow as Level0, but the title takes 1.0 + 2.2 = 3.2 s, longer than the 3.0 s
			// shower, so BigWinComplete is raised while the title is still showing.
			if( null != BigWinStart ) BigWinStart( this, System.EventArgs.Empty );

			// Sound Play
			AudioManager soundManager = AudioManager.Get();
			if( null != soundManager )
			{
				soundManager.Play( "Win.BigWin" );
			}

			// 보너스 카운트를 움직인다.
			ShowWinBigNumber(true, nWin);

			// 극찬 박스를 켜자
			StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime ) );

			// 코인샤워
			yield return StartCoroutine( RunCoinShower(Level1.CoinShowerTime) );
					
			if( null != BigWinComplete ) BigWinComplete( this, System.EventArgs.Empty );
		}

		// 2레벨 연출
		IEnumerator BigWinLevel2(long nWin , long nTotalBet)
		{	
			// Same timings as Level1; only the title animation differs.
			if( null != BigWinStart ) BigWinStart( this, System.EventArgs.Empty );

			// Sound Play
			AudioManager soundManager = AudioManager.Get();
			if( null != soundManager )
			{
				soundManager.Play( "Win.BigWin" );
			}

			// 보너스 카운트를 움직인다.
			ShowWinBigNumber(true, nWin );

			// 울트라 박스를 켜자
			StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime ) );

			// 코인샤워			
			yield return StartCoroutine( RunCoinShower(Level2.CoinShowerTime) );

			if( null != BigWinComplete ) BigWinComplete( this, System.EventArgs.Empty );
		}

		IEnumerator BigWinTitleController( string levelAnimName, float titleStayTime )
		{						
			// Title 연출
			if( amiBigWinTitle != null)
			{
				// The intro plays from its start on layer 0, then the tier title plays on layer 1
				// one second later. The money text is hidden together with the title, so it stays
				// visible only as long as the title.
				amiBigWinTitle.Play("PBDPony", 0, 0 );
				yield return new WaitForSeconds( 1.0f );
				amiBigWinTitle.Play(levelAnimName,1,0);
				yield return new WaitForSeconds( titleStayTime );
			
				amiBigWinTitle.Stop();
				amiBigWinTitle.gameObject.SetActive( false );
				ShowWinBigNumber(false, 0 );
			}
			else
			{
				// With no title animator the coroutine just ends after a frame.
				yield return 0;
			}
		}

		public override float GetBigWinDelay()
		{
			// Time callers wait for the title: for example, a 1.5 s title state gives 3.0 + 2.0 =
			// 5.0 s.
			return m_BigWinDelay + m_BigWinTitleStopDelay;
		}

		protected override void ShowWinBigNumber( bool isActive , long money)
		{			
			if( null != UIMoney )
			{
				// Reset runs on both paths; with isActive false nothing more is set.
				UIMoney.Reset();

				// UpdateCount spreads the count over two thirds of m_BigWinDelay in 0.04 s steps:
				// a delay of 3.0 s gives (3.0 - 1.0) / 0.04 = 50 updates.
				if (isActive) {
					// Sync by Animation length
					UIMoney.UpdateCount = (int)(((m_BigWinDelay) - ( m_BigWinDelay / 3 ) ) / 0.04f);
					UIMoney.Money = money;
				}
			}
		}
	}
}
