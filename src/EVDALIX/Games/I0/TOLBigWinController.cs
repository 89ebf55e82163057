/*
 * Runs a tiered big-win celebration for a slot game. StartBigWin turns the win-to-bet ratio into a
 * level, stores it for GetBigWinDelay and starts one of four level coroutines. Each coroutine
 * raises BigWinStart, plays the level's sound and shows the win amount. It then runs the title
 * animation beside a timed coin shower and raises BigWinComplete when the shower ends.
 * m_BigWinDelay, taken from the title animator's current state length, paces both the title and
 * the money ticker. StopBigWin cancels every running coroutine and hides all the visuals, and
 * Awake calls it so the scene starts hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using EVDALIX.UI;
using Genesis.Presentation.Wincycle.BigWin;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
    public class TOLBigWinController : BigWinController
    {
        #region Level0 constants

        /// <summary>
        /// Constants for level 0: the coin shower length in seconds, the animator state played for
        /// the title, the seconds the title stays after its animation stops, and the sound key
        /// passed to AudioManager.Play.
        /// </summary>
        private abstract class Level0
        {
            public const float CoinShowerTime = 2f;
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 0.5f;
            public const string Sound = "Win.BigWin";
        }

        #endregion

        #region Level1 constants

        private abstract class Level1
        {
            public const float CoinShowerTime = 4f;
            public const string AnimationName = "ExtremeWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.ExtremeBigWin";
        }

        #endregion

        #region Level2 constants

        private abstract class Level2
        {
            public const float CoinShowerTime = 5f;
            public const string AnimationName = "UltraWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        #endregion

        #region Level3 constants

        /// <summary>
        /// Holds the same values as Level2, so levels 2 and 3 play identically.
        /// </summary>
        private abstract class Level3
        {
            public const float CoinShowerTime = 5f;
            public const string AnimationName = "UltraWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        #endregion

        /// <summary>
        /// Scene references set in the inspector; every use in this class checks them for null, so
        /// any of them may be left empty and its part of the show is skipped.
        /// </summary>
        [SerializeField]
        private Animator amiBigWinTitle;
        [SerializeField]
        private UIMoneySpriteText UIMoney;
        [SerializeField]
        private ParticleSystem CoinEmitter;
        [SerializeField]
        private Camera camPresentation;
        [SerializeField]
        private UITexture texPresentation;

        /// <summary>
        /// Level chosen by the last StartBigWin, -1 when no threshold was met; GetBigWinDelay reads
        /// it to pick its delay.
        /// </summary>
        private int WinLevel = 1;

        /// <summary>
        /// Handles a request to start the Big Win sequence.
        /// </summary>
        /// <param name="nWin"></param>
        /// <param name="nTotalBet"></param>
        /// <returns></returns>
        public override bool StartBigWin(Int64 nWin, Int64 nTotalBet)
        {
            // This is float division: a zero total bet gives infinity for a positive win, which
            // meets every threshold, and NaN for a zero win, which fails every comparison and
            // leaves the level at -1.
            Single ratio = (float)nWin / nTotalBet;

            // The level is the number of thresholds met minus one. With ratios of 10, 25 and 50
            // and a 30x win, two thresholds pass and the level is 1; with ascending ratios this
            // equals the index of the highest threshold reached.
            Int32 nLevel = -1;
            for (Int32 i = 0; i < BigWinRatios.Count; i++)
            {
                if (ratio >= BigWinRatios[i])
                {
                    nLevel++;
                }
            }
            WinLevel = nLevel;

            if (nLevel >= 0)
            {
                if (amiBigWinTitle != null)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // The length comes from the animator state active before Play is called, and
                    // twice that length serves both as the title's play time and as the basis for
                    // the money ticker's update count.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2f;
                }
            }
            
            switch (nLevel)
            {
                case -1:
                    break;
                case 0:
                    StartCoroutine(BigWinLevel0(nWin, nTotalBet));
                    break;
                case 1:
                    StartCoroutine(BigWinLevel1(nWin, nTotalBet));
                    break;
                case 2:
                    StartCoroutine(BigWinLevel2(nWin, nTotalBet));
                    break;
                // Any level of 3 or more, e.g. reached through a fifth threshold, uses the level 3
                // sequence.
                default:
                    StartCoroutine(BigWinLevel3(nWin, nTotalBet));
                    break;
            }

            // True tells the caller a big win sequence has started; false means the win is below
            // the first threshold and nothing was shown.
            return (nLevel >= 0);
        }

        /// <summary>
        /// Puts the controller in its idle state at load: it fixes the title stop delay, stops
        /// title playback and coin emission, takes an initial m_BigWinDelay, then hides everything
        /// through StopBigWin.
        /// </summary>
        private void Awake()
        {
            // default time
            m_BigWinTitleStopDelay = 2f;

            // stop animation if necessary
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2f;
            }

            if (null != CoinEmitter)
                CoinEmitter.Stop();

            StopBigWin();
        }

        public override void StopBigWin()
        {
            // Stopping all coroutines ends a running level sequence before it raises
            // BigWinComplete. It also ends the title and coin-shower coroutines, so the steps
            // below must turn their visuals off directly.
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
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.gameObject.SetActive(false);
                amiBigWinTitle.Stop();
            }
            // Resets the money ticker and leaves it blank.
            ShowWinBigNumber(false, 0);
        }


        /// <summary>
        /// Manages the coin shower effect.
        /// </summary>
        /// <param name="fSeconds"></param>
        /// <returns></returns>
        private IEnumerator RunCoinShower(float fSeconds)
        {
            // With an emitter, the shower lasts fSeconds plus one extra second after emission
            // stops, and only then are the presentation camera and texture turned off. That gives
            // 3, 5, 6 and 6 seconds for levels 0 to 3, the same values GetBigWinDelay returns.
            // Without an emitter it waits only fSeconds, so callers still get a delay.
            if (null != CoinEmitter)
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
                yield return new WaitForSeconds(fSeconds);

                CoinEmitter.Stop();
                yield return new WaitForSeconds(1f);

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
                yield return new WaitForSeconds(fSeconds);
            }
        }


        private IEnumerator BigWinLevel0(Int64 nWin, Int64 nTotalBet)
        {
            // Copying the event to a local before the null check means a handler removed between
            // the check and the call cannot cause a null invocation.
            EventHandler<EventArgs> fHandler = BigWinStart;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
            AudioManager amTopUp = AudioManager.Get();
            if (null != amTopUp)
            {
                amTopUp.Play(Level0.Sound);
            }

            ShowWinBigNumber(true, nWin);
            // The title coroutine is started without waiting on it, so it runs beside the coin
            // shower; completion is signalled when the shower ends, whether or not the title has
            // finished.
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            // Waiting on the nested coroutine delays BigWinComplete until the shower, including
            // its extra second, is over.
            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            fHandler = BigWinComplete;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Same sequence as BigWinLevel0, using the Level1 constants.
        /// </summary>
        private IEnumerator BigWinLevel1(Int64 nWin, Int64 nTotalBet)
        {
            EventHandler<EventArgs> fHandler = BigWinStart;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
            AudioManager amTopUp = AudioManager.Get();
            if (null != amTopUp)
            {
                amTopUp.Play(Level1.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            fHandler = BigWinComplete;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Same sequence as BigWinLevel0, using the Level2 constants.
        /// </summary>
        private IEnumerator BigWinLevel2(Int64 nWin, Int64 nTotalBet)
        {
            EventHandler<EventArgs> fHandler = BigWinStart;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
            AudioManager amTopUp = AudioManager.Get();
            if (null != amTopUp)
            {
                amTopUp.Play(Level2.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            fHandler = BigWinComplete;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Same sequence as BigWinLevel0, using the Level3 constants.
        /// </summary>
        private IEnumerator BigWinLevel3(Int64 nWin, Int64 nTotalBet)
        {
            EventHandler<EventArgs> fHandler = BigWinStart;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
            AudioManager amTopUp = AudioManager.Get();
            if (null != amTopUp)
            {
                amTopUp.Play(Level3.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            fHandler = BigWinComplete;
            if (fHandler != null)
            {
                fHandler(this, EventArgs.Empty);
            }
        }


		/// <summary>
		/// Plays the title animation and then hides it after a set period of time.
		/// </summary>
		/// <param name="animationName"></param>
		/// <param name="titleStayTime"></param>
		/// <returns></returns>
		private IEnumerator BigWinTitleController(String animationName, float titleStayTime)
		{
			// Without a title animator nothing is hidden here, so the win number shown by the
			// level sequence stays up until StopBigWin runs.
			if (amiBigWinTitle != null)
            {
                amiBigWinTitle.Play(animationName);
                // The title plays for m_BigWinDelay, twice the state length measured at start, and
                // then holds stopped for titleStayTime before it and the win number are hidden
                // together.
                yield return new WaitForSeconds(m_BigWinDelay);
                amiBigWinTitle.Stop();

                yield return new WaitForSeconds(titleStayTime);

                amiBigWinTitle.gameObject.SetActive(false);
                ShowWinBigNumber(false, 0);
            }
            else
            {
                // Yields one frame so the method still works as a coroutine when there is no
                // title.
                yield return 0;
            }
		}


        /// <summary>
        /// Gets the Big Win delay for the current win level.
        /// </summary>
        /// <returns>The Big Win delay.</returns>
        public override float GetBigWinDelay()
        {
            // These values match each level's coin shower length with an emitter; -1 (no big win)
            // and levels above 2 both fall to the default of 6 seconds.
            switch (WinLevel)
            {
                case 0:
                    return 3f;
                case 1:
                    return 5f;
                case 2:
                    return 6f;
                default:
                    return 6f;
            }
        }


        /// <summary>
        /// Plays the Big Number ticker with the win amount.
        /// </summary>
        /// <param name="isActive"></param>
        /// <param name="money"></param>
        protected override void ShowWinBigNumber(bool isActive, Int64 money)
        {
            if (UIMoney != null)
            {
                // Reset runs whether the number is being shown or hidden, and when hiding it is
                // the only call made.
                UIMoney.Reset();
                if (isActive == true)
                {
                    // UpdateCount is two thirds of m_BigWinDelay divided by 0.04, truncated to an
                    // int: a delay of 1.5 s gives (1.5 − 0.5) / 0.04 = 25.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3.0f) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
    }
}
