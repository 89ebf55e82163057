/*
 * Plays a tiered celebration when a win is large compared with the total bet, and resets it on
 * demand. StartBigWin picks a level from the ratio table, shows the title, sets the shared
 * m_BigWinDelay from the title animation, then starts one level coroutine. Each level raises
 * BigWinStart, plays its sound and shows the win amount. It then runs the title sequence alongside
 * a coin shower and raises BigWinComplete when the shower ends. StopBigWin cancels every running
 * coroutine and hides all visuals itself, because the interrupted coroutines never reach their own
 * cleanup.
 */
using UnityEngine;
using System;
using System.Collections;
using Genesis.Presentation.Wincycle.BigWin;
using Genesis.Audio;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
    public class FGBigWinController : BigWinController
    {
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

        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // Float division: a zero bet with a positive win gives infinity, which passes every
            // threshold, while 0/0 gives NaN, which passes none.
            float fRelativeWin = ((float)nWin / (float)nTotalBet);
            // The level is the index of the last ratio met in an unbroken run from the first
            // entry, and -1 means no big win. Example: ratios 10, 25, 50, 100 with a win of 300 on
            // a bet of 10 give 30, which meets 10 and 25 and fails 50, so the level is 1.
            int nCurrentBigWinLevel = -1;
            for (int i = 0; i < BigWinRatios.Count; ++i)
            {
                if (fRelativeWin >= BigWinRatios[i])
                {
                    ++nCurrentBigWinLevel;
                }
                else
                {
                    break;
                }
            }

            if (nCurrentBigWinLevel >= 0)
            {
                if (null != amiBigWinTitle)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // This delay also sets the title hold in BigWinTitleController, the value
                    // GetBigWinDelay returns and the counter speed in ShowWinBigNumber. It must
                    // therefore be set before the level coroutine starts.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
                }
            }

            // Only levels 0 to 3 start a sequence. The return value below checks only that some
            // level was reached.
            switch (nCurrentBigWinLevel)
            {
                case 0:
                    StartCoroutine(BigWinLevel0(nWin, nTotalBet));
                    break;
                case 1:
                    Coroutine corOne = StartCoroutine(BigWinLevel1(nWin, nTotalBet));
                    break;
                case 2:
                    StartCoroutine(BigWinLevel2(nWin, nTotalBet));
                    break;
                case 3:
                    Coroutine corThree = StartCoroutine(BigWinLevel3(nWin, nTotalBet));
                    break;
            }

            return (0 <= nCurrentBigWinLevel);
        }

        void Awake()
        {
            m_BigWinTitleStopDelay = 2.0f;

            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
            }
            if (null != CoinEmitter)
                CoinEmitter.Stop();
            // Every object starts hidden: the emitter, presentation camera, texture, title and win
            // number.
            StopBigWin();
        }

        public override void StopBigWin()
        {
            // This ends the level, title and coin shower coroutines partway through, so
            // BigWinComplete is not raised and the coroutines never turn the camera and texture
            // off. The lines below turn them off instead.
            this.StopAllCoroutines();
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

            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.gameObject.SetActive(false);
                amiBigWinTitle.Stop();
            }
            this.ShowWinBigNumber(false, 0L);
        }

        /// <summary>
        /// Each level has four settings: coin shower seconds, title animator state, hold time after
        /// the title stops, and audio key. Level2 and Level3 differ only in shower time.
        /// </summary>
        private abstract class Level0
        {
            public const float CoinShowerTime = 2f;

            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 0.5f;
            public const string Sound = "Win.BigWin";
        }

        private abstract class Level1
        {
            public const float CoinShowerTime = 4f;

            public const string AnimationName = "ExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.ExtremeBigWin";
        }

        private abstract class Level2
        {
            public const float CoinShowerTime = 5f;

            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        private abstract class Level3
        {
            public const float CoinShowerTime = 6f;

            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        /// <summary>
        /// Returns only when the shower is over, and each level waits on it. With no emitter it
        /// still waits fSeconds, so timing stays the same. With an emitter it lasts fSeconds plus
        /// one second for the particles to fade, so a Level0 shower takes 3 seconds.
        /// </summary>
        private IEnumerator RunCoinShower(float fSeconds)
        {
            if (null == CoinEmitter)
            {
                yield return new WaitForSeconds(fSeconds);
            }
            else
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
                yield return new WaitForSeconds(1f); // Wait for all particles to disappear

                if (camPresentation != null)
                {
                    camPresentation.enabled = false;
                }
                if (texPresentation != null)
                {
                    texPresentation.enabled = false;
                }
            }
        }

        /// <summary>
        /// Levels 1 to 3 repeat these steps with their own constants. The title coroutine is
        /// started without waiting for it, so it runs alongside the shower, and BigWinComplete
        /// follows the shower, not the title.
        /// </summary>
        private IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            var eventHandler = this.BigWinStart;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
            
            AudioManager amgr = AudioManager.Get();
            if (null != amgr)
            {
                amgr.Play(Level0.Sound);
            }

            // The amount is shown here, and BigWinTitleController hides it again when the title
            // ends.
            this.ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            eventHandler = this.BigWinComplete;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        private IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            var eventHandler = this.BigWinStart;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
            
            AudioManager amgr = AudioManager.Get();
            if (null != amgr)
            {
                amgr.Play(Level1.Sound);
            }

            this.ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            eventHandler = this.BigWinComplete;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        private IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            var eventHandler = this.BigWinStart;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
            
            AudioManager amgr = AudioManager.Get();
            if (null != amgr)
            {
                amgr.Play(Level2.Sound);
            }

            this.ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            eventHandler = this.BigWinComplete;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            var eventHandler = this.BigWinStart;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
            
            AudioManager amgr = AudioManager.Get();
            if (null != amgr)
            {
                amgr.Play(Level3.Sound);
            }

            this.ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            eventHandler = this.BigWinComplete;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the title state and holds it for m_BigWinDelay, then stops the animator. The title
        /// stays on screen for titleStayTime, after which the title and win amount are both hidden.
        /// Example: with m_BigWinDelay at 3, level 3 hides them after 5 seconds, while its shower
        /// runs for 7.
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
                this.ShowWinBigNumber(false, 0L);
            }
            else
            {
                // With no title animator, nothing hides the win amount here, so it stays shown
                // until StopBigWin.
                yield return 0;
            }
        }

        public override float GetBigWinDelay()
        {
            // With m_BigWinDelay at 3, this returns 5, adding the 2 seconds set in Awake.
            return m_BigWinDelay + m_BigWinTitleStopDelay;
        }

        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (UIMoney != null)
            {
                UIMoney.Reset();

                if (isActive)
                {
                    // The number of 0.04-second steps in two thirds of m_BigWinDelay, truncated to
                    // an int. Example: a delay of 3 gives (3 - 1) / 0.04 = 50.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - (m_BigWinDelay / 3)) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
    }
}
