/*
 * Runs the big-win presentation of a slot game. StartBigWin divides the win by the total bet and
 * counts how many BigWinRatios thresholds that ratio meets, giving a level from 0 to 3. It then
 * starts the matching level coroutine, which raises BigWinStart, plays a sound and shows the
 * amount. Each level runs the title animation alongside a coin shower and raises BigWinComplete
 * once the shower ends. m_BigWinDelay comes from the title animator's current state length and
 * sets the title timing, the money counter speed and GetBigWinDelay. StopBigWin cancels everything
 * and hides every visual, and Awake calls it so the component starts hidden.
 */
using Genesis.Presentation;
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using Genesis.Presentation.Wincycle.BigWin;
using Genesis.Audio;
using System.Collections.Generic;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I002/BigWin Controller")]
	public class LLBigWinController : BigWinController
    {
        /// <summary>
        /// Optional title animator; when null, no title plays and m_BigWinDelay keeps whatever
        /// value it already had.
        /// </summary>
        [SerializeField] Animator amiBigWinTitle;
        /// <summary>
        /// Per-level timing, animation and sound constants, picked by the level index that
        /// StartBigWin computes.
        /// </summary>
        protected abstract class Level0
        {
            public const float CoinShowerTime = 2.0f;
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 0.5f;
            public const string Sound = "Win.BigWin";
        };
        protected abstract class Level1
        {
            public const float CoinShowerTime = 4.0f;
            public const string AnimationName = "ExtremeBigWin";
            public const float TitleStayTime = 2.0f;
            public const string Sound = "Win.ExtremeBigWin";
        };

        protected abstract class Level2
        { 
            public const float CoinShowerTime = 5.0f;
            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2.0f;
            public const string Sound = "Win.UltraBigWin";
        };
        /// <summary>
        /// Uses the same animation, title time and sound as Level2; only the coin shower is longer,
        /// 6 seconds against 5.
        /// </summary>
        protected abstract class Level3
		{		
            public const float CoinShowerTime = 6.0f;
            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2.0f;
            public const string Sound = "Win.UltraBigWin";
        };


        [SerializeField] UIMoneySpriteText UIMoney;
        [SerializeField] ParticleSystem CoinEmitter;
        [SerializeField] Camera camPresentation;
        [SerializeField] UITexture texPresentation;

        public override bool StartBigWin( long nWin, long nTotalBet )
        {
            // A zero total bet gives no exception because this is float division: a positive win
            // becomes infinity and meets every threshold, while 0/0 is NaN and meets none.
            float nPercentage = (float)nWin / (float)nTotalBet;

            int nLevel = -1;
            // Counts met thresholds rather than taking an index. With ratios {10, 25, 50} and a
            // win of 300 on a bet of 10, the ratio is 30, which meets 10 and 25, so the level is
            // 1.
            for( int i = 0; i < BigWinRatios.Count; ++i )
            {
                if( nPercentage >= BigWinRatios[i] )
                    ++nLevel;
            }

            if(nLevel >= 0)
            {
                if (amiBigWinTitle != null)
                {
                    amiBigWinTitle.gameObject.SetActive (true);
                    // The delay is re-read on every start as twice the length of the animator's
                    // current state on layer 0. For example, a 1.5 s state gives 3 s.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
                }
            }

            switch( nLevel )
            {
                case 0:
                    StartCoroutine( BigWinLevel0( nWin, nTotalBet ) );
                    break;
                case 1:
                    StartCoroutine( BigWinLevel1( nWin, nTotalBet ) );
                    break;
                case 2:
                    StartCoroutine( BigWinLevel2( nWin, nTotalBet ) );
                    break;
                case 3:
                    StartCoroutine( BigWinLevel3( nWin, nTotalBet ) );
                    break;
            }

            // True tells the caller a presentation was started; a ratio below every threshold
            // returns false and shows nothing.
            return (nLevel >= 0);
        }

        void Awake()
        {
            // Fixed extra time that GetBigWinDelay adds on top of the title delay.
            m_BigWinTitleStopDelay = 2.0f;
           
			if( amiBigWinTitle != null )
			{
				amiBigWinTitle.StopPlayback();

				m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
			}
            
            if (null != CoinEmitter)
                CoinEmitter.Stop();
            // Resets the emitter, title and number so nothing shows before the first win.
            StopBigWin();

            if (camPresentation != null)
            {
                camPresentation.enabled = false;
            }

            if (texPresentation != null)
            {
                texPresentation.enabled = false;
            }
        }

        public override void StopBigWin()
        {
            // Stops every coroutine on this component, including a running coin shower, so the
            // presentation camera and texture are switched off here.
            StopAllCoroutines();
            if (null != CoinEmitter)
                CoinEmitter.Stop();
            if (camPresentation != null)
            {
                camPresentation.enabled = false;
            }
            if (texPresentation != null)
            {
                texPresentation.enabled = false;
            }
			if( amiBigWinTitle != null )
			{
				amiBigWinTitle.gameObject.SetActive(false);
				amiBigWinTitle.Stop();
			}
            ShowWinBigNumber( false, 0 );
        }

        #region Coroutine

        /// <summary>
        /// Without an emitter this only waits fSeconds. With one, it turns the presentation camera
        /// and texture on, plays for fSeconds, stops emission, then waits one more second before
        /// turning them off, so a 2 s shower lasts about 3 s.
        /// </summary>
        IEnumerator RunCoinShower( float fSeconds )
        {
            if ( null != CoinEmitter )
            {
                CoinEmitter.Play();
                if (camPresentation != null)
                {
                    camPresentation.enabled = true;
                }
                if (texPresentation != null)
                {
                    texPresentation.enabled = true;
                }

                yield return new WaitForSeconds( fSeconds );
                CoinEmitter.Stop();
                yield return new WaitForSeconds(1);

                if (camPresentation != null)
                {
                    camPresentation.enabled = false;
                }
                if (texPresentation != null)
                {
                    texPresentation.enabled = false;
                }

            }
            else
            {
                yield return new WaitForSeconds( fSeconds );
            }
        }

        IEnumerator BigWinLevel0( long nWin, long nTotalBet )
		{
			if ( null != BigWinStart )
				BigWinStart( this, System.EventArgs.Empty );
			
			AudioManager audioManager = AudioManager.Get();
			if( null != audioManager )
			{
                audioManager.Play(Level0.Sound);
			}
            
			// Show Number
            ShowWinBigNumber( true, nWin );

			// Not yielded, so the title runs alongside the shower. Completion waits only on the
			// shower, whatever the title's timing is.
			StartCoroutine( BigWinTitleController( Level0.AnimationName, Level0.TitleStayTime ) );
            yield return StartCoroutine( RunCoinShower(Level0.CoinShowerTime) );

			// Raised only when the coroutine runs to the end; StopBigWin's StopAllCoroutines
			// cancels it before this point.
			if( null != BigWinComplete )
				BigWinComplete( this, System.EventArgs.Empty );
		}

		/// <summary>
		/// Same sequence as level 0, using the level 1 constants.
		/// </summary>
		IEnumerator BigWinLevel1( long nWin, long nTotalBet )
		{
			if ( null != BigWinStart )
			    BigWinStart( this, System.EventArgs.Empty );
			
			AudioManager audioManager = AudioManager.Get();
			if( null != audioManager )
			{
				audioManager.Play(Level1.Sound);
			}
            
			// Show Number
            ShowWinBigNumber( true, nWin );

            StartCoroutine( BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime ) );
            yield return StartCoroutine( RunCoinShower(Level1.CoinShowerTime) );
			
			if( null != BigWinComplete )
				BigWinComplete( this, System.EventArgs.Empty );
		}

        /// <summary>
        /// Same sequence as level 0, using the level 2 constants.
        /// </summary>
        IEnumerator BigWinLevel2( long nWin, long nTotalBet )
		{
			if ( null != BigWinStart )
				BigWinStart( this, System.EventArgs.Empty );
			
			AudioManager audioManager = AudioManager.Get();
			if( null != audioManager )
			{
                audioManager.Play(Level2.Sound);
			}
            
			// Show Number
            ShowWinBigNumber( true, nWin );

			StartCoroutine( BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime ) );
            yield return StartCoroutine( RunCoinShower(Level2.CoinShowerTime) );
			
			if( null != BigWinComplete )
				BigWinComplete( this, System.EventArgs.Empty );
		}

        /// <summary>
        /// Same sequence as level 0, using the level 3 constants.
        /// </summary>
        IEnumerator BigWinLevel3( long nWin, long nTotalBet )
		{
			if ( null != BigWinStart )
			    BigWinStart( this, System.EventArgs.Empty );
			
			AudioManager audioManager = AudioManager.Get();
			if( null != audioManager )
			{
                audioManager.Play(Level3.Sound);
			}

			// Show Number
            ShowWinBigNumber( true, nWin );

            StartCoroutine( BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime ) );
			yield return StartCoroutine( RunCoinShower(Level3.CoinShowerTime) );
			
			if( null != BigWinComplete )
				BigWinComplete( this, System.EventArgs.Empty );
		}
        
        /// <summary>
        /// Plays the named state, holds it for m_BigWinDelay, stops it, waits titleStayTime, then
        /// hides the title and clears the number. Without a title the number stays until
        /// StopBigWin.
        /// </summary>
        IEnumerator BigWinTitleController(string animationName, float titleStayTime ) 
		{
			if( amiBigWinTitle != null )
			{
				amiBigWinTitle.Play( animationName );
				
				yield return new WaitForSeconds( m_BigWinDelay );

				amiBigWinTitle.Stop();
				
				yield return new WaitForSeconds( titleStayTime);
				
				amiBigWinTitle.gameObject.SetActive(false);
				ShowWinBigNumber( false, 0 );
			}
			else
			{
				// Yields once so the method is still a valid coroutine when there is no title.
				yield return 0;
			}

        }
        #endregion

        /// <summary>
        /// With a 1.5 s title state: 3 s delay plus the 2 s stop delay, giving 5 s.
        /// </summary>
        public override float GetBigWinDelay() { return m_BigWinDelay + m_BigWinTitleStopDelay; }

        protected override void ShowWinBigNumber( bool isActive, long money )
        {
            if ( null != UIMoney )
            {
                // Reset runs on both show and hide, so a new amount always counts up from a fresh
                // state.
                UIMoney.Reset();
                if ( isActive )
                {
                    // The count runs over two thirds of m_BigWinDelay in 0.04 s steps. A 3 s delay
                    // gives (3 − 1) / 0.04 = 50 updates.
                    UIMoney.UpdateCount = (int)( ( m_BigWinDelay - m_BigWinDelay / 3.0f ) / 0.04f );
                    UIMoney.Money = money;
                }
            }
        }
    };
}
