/*
 * Plays a tiered big-win presentation whose level is chosen by how many entries of BigWinRatios
 * the win-to-bet ratio meets. StartBigWin picks a level and starts one of four coroutines. Each
 * level raises BigWinStart, plays its sound, shows the win number and starts the title animation
 * alongside a coin shower, then raises BigWinComplete once the shower ends. m_BigWinDelay is taken
 * from the title animator's state length and is shared by the title timing and the money count-up.
 * StopBigWin, also run from Awake, cancels every coroutine and hides the camera, texture, title
 * and number.
 */
using Genesis.Audio;
using UnityEngine;
using EVDALIX.UI;
using Genesis.Presentation.Wincycle.BigWin;
using System.Collections;
using System;

namespace EVDALIX.Games.I0
{
	public class FTBigWinController : BigWinController 
	{
		[SerializeField]
		private Animator amiBigWinTitle;

		[SerializeField]
		private UIMoneySpriteText UIMoney;

		[SerializeField]
		private ParticleSystem CoinEmitter = null;

        [SerializeField]
        private Camera camPresentation = null;

        [SerializeField]
        private UITexture texPresentation = null;

        /// <summary>
        /// Each level nests its timing, title animation state name and audio key as constants;
        /// Level2 and Level3 hold identical values, so those two levels look and sound the same.
        /// </summary>
        private abstract class Level0
		{
            public const float CoinShowerTime = 1.3f;
			public const string AnimationName = "BigWin";
            public const float TitleStayTime = 0.5f;
			public const string Sound = "Win.BigWin";
		}
		private abstract class Level1
		{
            public const float CoinShowerTime = 1.3f;
			public const string AnimationName = "ExtremeBigWin";
            public const float TitleStayTime = 0.5f;
			public const string Sound = "Win.ExtremeBigWin";
		}
		private abstract class Level2
		{
            public const float CoinShowerTime = 1.3f;
			public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 0.5f;
			public const string Sound = "Win.UltraBigWin";
		}

		private abstract class Level3
		{
            public const float CoinShowerTime = 1.3f;
			public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 0.5f;
			public const string Sound = "Win.UltraBigWin";
		}

		public override bool StartBigWin(long nWin, long nTotalBet)
		{
			// A zero total bet gives an infinite ratio, which meets every finite threshold, or NaN
			// if the win is also zero, which meets none.
			float fRatio = (float)nWin / (float)nTotalBet;
			
			// idx starts at -1 and gains one for each threshold met, e.g. thresholds 10, 25, 50
			// and 100 with a ratio of 30 meet two, giving idx 1 and Level1.
			int idx = -1;
			
			for (int i = 0; i < BigWinRatios.Count; i++)
			{
                if ( fRatio >= BigWinRatios[i] )
                {
                    idx++;
                }
			}

			// The delay is refreshed here, before any level coroutine starts, so the title wait
			// and the count-up see the newly activated animator's state length.
			if ( 0 <= idx && null != amiBigWinTitle)
			{
				amiBigWinTitle.gameObject.SetActive( true );
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2f;
			}

			switch (idx)
			{
			case 0:
				StartCoroutine( BigWinLevel0(nWin,nTotalBet) );
				break;
			case 1:
				StartCoroutine( BigWinLevel1(nWin,nTotalBet) );
				break;
			case 2:
				StartCoroutine( BigWinLevel2(nWin,nTotalBet) );
				break;
			case 3:
				StartCoroutine( BigWinLevel3(nWin,nTotalBet) );
				break;
			}
			
			return 0 <= idx;
		}
		
		private void Awake()
		{
			m_BigWinTitleStopDelay = 2f;

			if ( null != amiBigWinTitle )
			{
				amiBigWinTitle.StopPlayback();
				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2f;
			}
			if ( null != CoinEmitter )
				CoinEmitter.Stop ();
			// Runs the full reset at startup so the title, number, camera and texture begin
			// hidden.
			StopBigWin();
		}
		
		public override void StopBigWin()
		{
			// Cancels the level, title and coin coroutines together, so none of them can later
			// re-enable the presentation; a sequence cut short this way never raises
			// BigWinComplete.
			StopAllCoroutines ();
			if ( null != CoinEmitter )
				CoinEmitter.Stop();
			if ( null != camPresentation )
				camPresentation.enabled = false;
			if ( null != texPresentation )
				texPresentation.enabled = false;

			if ( null != amiBigWinTitle )
			{
				amiBigWinTitle.gameObject.SetActive( false );
				amiBigWinTitle.Stop();
			}

			ShowWinBigNumber( false, 0 );
		}
		
		private IEnumerator RunCoinShower( float fSeconds ) 
        { 
			// Without an emitter the shower is only a wait of the same length, so the level's
			// timing is unchanged.
			if (null == CoinEmitter) {
				yield return new WaitForSeconds (fSeconds);
				yield break;
			}

			CoinEmitter.Play ();

            if (null != camPresentation)
                camPresentation.enabled = true;

            if (null != texPresentation)
                texPresentation.enabled = true;

            yield return new WaitForSeconds( fSeconds );

			CoinEmitter.Stop ();
			
			// Stop() on a particle system stops emitting but keeps live particles, so this extra
			// second lets them finish before the presentation camera and texture are hidden; a 1.3
			// s shower thus takes 2.3 s.
			yield return new WaitForSeconds( 1f );

            if (null != camPresentation)
                camPresentation.enabled = false;

            if (null != texPresentation)
                texPresentation.enabled = false;
        }
		
		private IEnumerator BigWinLevel0( long nWin, long nTotalBet )
		{
			if (BigWinStart != null)
			{
				BigWinStart( this, System.EventArgs.Empty );
			}
			
			AudioManager audioMan = AudioManager.Get();
			
			if ( null != audioMan )
			{
				audioMan.Play( Level0.Sound );
			}
			
			ShowWinBigNumber( true, nWin );
			// Started without yielding, so the title runs alongside the shower and completion
			// waits only on the shower.
			StartCoroutine( BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime) );
			yield return StartCoroutine( RunCoinShower(Level0.CoinShowerTime) );
			
			if (BigWinComplete != null)
			{
				BigWinComplete( this, System.EventArgs.Empty );
			}
		}
		
		private IEnumerator BigWinLevel1( long nWin, long nTotalBet )
		{
			if (BigWinStart != null)
			{
				BigWinStart( this, System.EventArgs.Empty );
			}
			
			AudioManager audioMan = AudioManager.Get();
			
			if ( null != audioMan )
			{
				audioMan.Play( Level1.Sound );
			}
			
			ShowWinBigNumber( true, nWin );
			StartCoroutine( BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime) );
			yield return StartCoroutine( RunCoinShower(Level1.CoinShowerTime) );
			
			if (BigWinComplete != null)
			{
				BigWinComplete( this, System.EventArgs.Empty );
			}
		}
		
		private IEnumerator BigWinLevel2( long nWin, long nTotalBet )
		{
			if (BigWinStart != null)
			{
				BigWinStart( this, System.EventArgs.Empty );
			}
			
			AudioManager audioMan = AudioManager.Get();
			
			if ( null != audioMan )
			{
				audioMan.Play( Level2.Sound );
			}
			
			ShowWinBigNumber( true, nWin );
			StartCoroutine( BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime) );
			
			yield return StartCoroutine( RunCoinShower(Level2.CoinShowerTime) );
		
			if (BigWinComplete != null)
			{
				BigWinComplete( this, System.EventArgs.Empty );
			}
		}
		private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
		{
			if (BigWinStart != null)
			{
				BigWinStart( this, System.EventArgs.Empty );
			}
			
			AudioManager audioMan = AudioManager.Get();
			
			if ( null != audioMan )
			{
				audioMan.Play( Level3.Sound );
			}
			
			ShowWinBigNumber( true, nWin );
			StartCoroutine( BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime) );

			yield return StartCoroutine( RunCoinShower(Level3.CoinShowerTime) );
			
			if (BigWinComplete != null)
			{
				BigWinComplete( this, System.EventArgs.Empty );
			}
		}
		
		
		/// <summary>
		/// Plays the title for m_BigWinDelay, stops it, holds it for titleStayTime, then hides it
		/// and the number; with a state length of 1.5 the delay is 3, so both vanish 3.5 s after
		/// the start.
		/// </summary>
		private IEnumerator BigWinTitleController(string animationName, float titleStayTime)
		{
				if (amiBigWinTitle != null) 
					{
						amiBigWinTitle.Play (animationName);
						yield return new WaitForSeconds (m_BigWinDelay);
						amiBigWinTitle.Stop ();
						yield return new WaitForSeconds (titleStayTime);
						amiBigWinTitle.gameObject.SetActive( false );
						ShowWinBigNumber( false, 0 );
					}
				else
					{
						yield return 0;
					}
		}
		
		public override float GetBigWinDelay()
		{
            // Returns a fixed value that does not follow m_BigWinDelay.
            return 1.8f;
        }
		
		protected override void ShowWinBigNumber( bool isActive, long money )
		{
			if ( null != UIMoney )
			{
				// Reset runs on every call, so a call with isActive false only clears the display.
				UIMoney.Reset();
				if ( isActive )
				{
					// Counts over two thirds of the delay: for a delay of 3, (3 - 1) / 0.04 gives
					// 50.
					UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3f) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
    }
}
