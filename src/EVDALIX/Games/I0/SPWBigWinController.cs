/*
 * Runs a slot game's big-win celebration. StartBigWin turns the win-to-bet ratio into a level
 * using the inherited BigWinRatios, then starts one level coroutine. That coroutine raises
 * BigWinStart, plays the level's sound, shows the counting win amount, and runs a title animation
 * and a coin shower side by side. Only the coin shower is awaited before BigWinComplete is raised,
 * while the title coroutine hides itself and resets the amount on its own timer. m_BigWinDelay,
 * measured from the title animator's current state, sets both the title timing and the amount's
 * update count. StopBigWin cancels every coroutine and returns all visuals to idle, and Awake
 * calls it so the object starts hidden.
 */
using System;
using System.Collections;
using Genesis.Audio;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class SPWBigWinController : Genesis.Presentation.Wincycle.BigWin.BigWinController
    {
        /// <summary>
        /// Main BigWin title animator.
        /// </summary>
        [SerializeField]
        private Animator amiBigWinTitle;
        /// <summary>
        /// Game UIMoney which counts BigWin amouxnt.
        /// </summary>
        [SerializeField]
        private EVDALIX.UI.UIMoneySpriteText UIMoney;
        /// <summary>
        /// Particle emitter for BigWin to show coins.
        /// </summary>
        [SerializeField]
        private ParticleSystem CoinEmitter;

        [SerializeField]
        private Camera camPresentation;
        [SerializeField]
        private UITexture texPresentation;

        /// <summary>
        /// Level chosen by the last StartBigWin and read by GetBigWinDelay; it is 1 until
        /// StartBigWin runs, and -1 after a call whose ratio met no threshold.
        /// </summary>
        private int WinLevel = 1;

        #region BIGWINLEVELS
        /// <summary>
        /// Holders for per-level constants that are never instantiated; the index matches the level
        /// counted in StartBigWin, and Level3 covers every higher count. Level2 and Level3 carry
        /// identical values.
        /// </summary>
        private abstract class Level0 //Big
        {
            public const float CoinShowerTime = 2f;
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 0.5f;
            public const string Sound = "Win.BigWin";
        }

        private abstract class Level1 //Extreme
        {
            public const float CoinShowerTime = 4f;
            public const string AnimationName = "ExtremeWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.ExtremeBigWin";
        }

        private abstract class Level2 //Mega
        {
            public const float CoinShowerTime = 5f;
            public const string AnimationName = "UltraWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        private abstract class Level3 //Mega
        {
            public const float CoinShowerTime = 5f;
            public const string AnimationName = "UltraWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }
        #endregion

        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // Float division; with nTotalBet of zero the ratio is infinity for a positive win,
            // which meets every threshold, or NaN for a zero win, which meets none.
            float winrate = (float)nWin / (float)nTotalBet;
            int winlevel = -1;
            // The level is a count of thresholds met, not the index of a match, so it equals the
            // highest matched index only when BigWinRatios is ascending; e.g. ratios 10, 25, 50
            // with a win of 300 on a bet of 10 give a rate of 30, two matches, level 1.
            for (int i = 0; i < BigWinRatios.Count; i++)
            {
                if (winrate >= BigWinRatios[i])
                {
                    winlevel++;
                }
            }
            this.WinLevel = winlevel;

            if (0 <= winlevel && null != amiBigWinTitle)
            {
                amiBigWinTitle.gameObject.SetActive(true);
                // Measured after activating the title so the delay reflects the animator's current
                // state; twice that length is how long the title plays before being stopped and
                // also the base for the amount counter's update count.
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
            }

            switch (winlevel)
            {
                case -1: break; ;
                case 0: StartCoroutine(BigWinLevel0(nWin, nTotalBet)); break;
                case 1: StartCoroutine(BigWinLevel1(nWin, nTotalBet)); break;
                case 2: StartCoroutine(BigWinLevel2(nWin, nTotalBet)); break;
                // Counts of 3 and above all share the level 3 presentation.
                default: StartCoroutine(BigWinLevel3(nWin, nTotalBet)); break;
            }

            // False means the ratio met no threshold and nothing was started.
            return 0 <= winlevel;
        }

        private void Awake()
        {
            m_BigWinTitleStopDelay = 2f;

            if (null != amiBigWinTitle)
            {
                // Playback is halted before the first delay is measured, and StopBigWin at the end
                // clears coroutines, hides the title, camera and texture, and resets the amount so
                // nothing shows before a win.
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
            }

            if (null != CoinEmitter)
                CoinEmitter.Stop();

            StopBigWin();
        }

        public override void StopBigWin()
        {
            // Stopping all coroutines also cancels the title timer and the coin shower, so the
            // presentation camera and texture are switched off here.
            StopAllCoroutines();
            if (null != CoinEmitter)
                CoinEmitter.Stop();

            if (null != camPresentation)
            {
                camPresentation.enabled = false;
            }
            if (null != texPresentation)
            {
                texPresentation.enabled = false;
            }

            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.gameObject.SetActive(false);
                amiBigWinTitle.Stop();
            }

            // Passing false only resets the amount display.
            ShowWinBigNumber(false, 0);
        }

        /// <summary>
        /// Shows the coin particles for fSeconds through the presentation camera and texture. With
        /// an emitter the total wait is fSeconds plus one second, during which emission has stopped
        /// but the camera and texture stay on. Without an emitter it only waits fSeconds and leaves
        /// the camera and texture untouched.
        /// </summary>
        private IEnumerator RunCoinShower(float fSeconds)
        {
            if (null != this.CoinEmitter)
            {
                this.CoinEmitter.Play();

                if (null != camPresentation)
                {
                    camPresentation.enabled = true;
                }
                if (null != texPresentation)
                {
                    texPresentation.enabled = true;
                }

                yield return new WaitForSeconds(fSeconds);

                this.CoinEmitter.Stop();

                yield return new WaitForSeconds(1.0f);

                if (null != camPresentation)
                {
                    camPresentation.enabled = false;
                }
                if (null != texPresentation)
                {
                    texPresentation.enabled = false;
                }
            }
            else
            {
                yield return new WaitForSeconds(fSeconds);
            }
            yield break;
        }


        /// <summary>
        /// Level 0 sequence, mirrored by the other three level coroutines with only the constants
        /// changed. The title coroutine is started without waiting, so BigWinComplete follows the
        /// end of the coin shower (here 2 s plus 1 s with an emitter), whenever the title finishes.
        /// </summary>
        private IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level0.Sound);
            }

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, EventArgs.Empty);
            }

            yield break;
        }

        private IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level1.Sound);
            }

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, EventArgs.Empty);
            }

            yield break;
        }

        private IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level2.Sound);
            }

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, EventArgs.Empty);
            }
            yield break;
        }

        private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level3.Sound);
            }

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, EventArgs.Empty);
            }
            yield break;
        }

        /// <summary>
        /// Plays the named title clip, stops it after m_BigWinDelay, keeps it on screen for
        /// titleStayTime more, then hides it and resets the amount; e.g. a 1.5 s state gives a 3 s
        /// delay, and with Level1's 2 s stay the title vanishes 5 s after starting. Without an
        /// animator it only waits one frame.
        /// </summary>
        private IEnumerator BigWinTitleController(string animationName, float titleStayTime)
        {
            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.Play(animationName);

                yield return new WaitForSeconds(m_BigWinDelay);

                amiBigWinTitle.Stop();

                yield return new WaitForSeconds(titleStayTime);

                amiBigWinTitle.gameObject.SetActive(false);
                ShowWinBigNumber(false, 0);
                yield break;
            }

            yield return 0;
        }

        /// <summary>
        /// Fixed seconds per level from the last StartBigWin; level 3 and above, and -1 from a call
        /// with no big win, fall through to 6 seconds.
        /// </summary>
        public override float GetBigWinDelay()
        {
            switch (WinLevel)
            {
                case 0: return 3f;
                case 1: return 5f;
                case 2: return 6f;
            }

            return 6f;
        }

        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (null != UIMoney)
            {
                // The display is reset on both show and hide, so a new amount always starts from a
                // cleared counter.
                UIMoney.Reset();
                if (isActive)
                {
                    // Two-thirds of m_BigWinDelay divided by 0.04 and truncated to int; e.g. a
                    // delay of 3 s gives 2 / 0.04 = 50.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3f) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }

    }
}
