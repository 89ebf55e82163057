/*
 * Plays a slot-game big-win celebration whose tier is picked from the win-to-bet ratio.
 * StartBigWin counts how many BigWinRatios the ratio reaches and starts one of four tier
 * coroutines. Each tier raises BigWinStart, plays a sound, shows the win amount and starts the
 * title animation without waiting for it. It then waits for the coin shower before raising
 * BigWinComplete. m_BigWinDelay comes from the title animator's state length and sets the title
 * hold time, the counter step count and GetBigWinDelay. StopBigWin cancels every running coroutine
 * and hides all of it; Awake calls it so the object starts hidden.
 */
using UnityEngine;
using System.Collections;
using System;
using EVDALIX.UI;
using Genesis.Audio;
using Genesis.Presentation.Wincycle.BigWin;

namespace EVDALIX.Games.I0
{
    public class LPLBigWinController : BigWinController
    {
        /// <summary>
        /// Doubling the length of this animator's current layer-0 state gives m_BigWinDelay. When
        /// the animator is unassigned, the title steps are skipped and the delay stays at its
        /// inherited value.
        /// </summary>
        [SerializeField] 
        private Animator amiBigWinTitle;
        
        [SerializeField]
        private UIMoneySpriteText UIMoney;

        [SerializeField]
        private ParticleSystem CoinEmitter;

        [SerializeField]
        private ParticleSystem EmeraldsEmitter;

        [SerializeField]
        private Camera camPresentation;

        [SerializeField]
        private UITexture texPresentation;

        /// <summary>
        /// Per-tier constants chosen by the switch in StartBigWin. Levels 2 and 3 share the same
        /// animation and sound and differ only in coin shower time, 5 against 6 seconds.
        /// </summary>
        abstract class Level0
        {
            public const float CoinShowerTime = 2f;
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 0.5f;
            public const string Sound = "Win.BigWin";
        }
        abstract class Level1
        {
            public const float CoinShowerTime = 4f;
            public const string AnimationName = "ExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.ExtremeBigWin";
        }
        abstract class Level2
        {
            public const float CoinShowerTime = 5f;
            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }
        abstract class Level3
        {
            public const float CoinShowerTime = 6f;
            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        /// <summary>
        /// Returns true when the ratio reaches at least one entry of BigWinRatios. The caller can
        /// use false to skip the celebration.
        /// </summary>
        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // With a zero bet, a positive win gives infinity, which reaches every finite ratio. A
            // zero win over a zero bet gives NaN, which fails every comparison and leaves level at
            // -1.
            float fRatio = (float)nWin / (float)nTotalBet;
            int level = -1;

            // Level is the count of ratios reached, minus one. The list's order is not checked.
            // Example: a ratio of 30 against ratios 10, 25 and 50 reaches two of them, so level is
            // 1.
            for (int i = 0; i < BigWinRatios.Count; i++)
            {
                if (fRatio >= BigWinRatios[i])
                {
                    level++;
                }
            }
            if (level >= 0)
            {
                if(null != amiBigWinTitle)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // The delay is taken again after the title object is activated, so it reflects
                    // the state the animator is in now rather than at Awake.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
                }
            }


            // Only levels 0 to 3 start a celebration. A higher count matches no case, yet the
            // method still returns true.
            switch (level)
            {
                case 0: var run0 = StartCoroutine(BigWinLevel0(nWin, nTotalBet)); break;
                case 1: var run1 = StartCoroutine(BigWinLevel1(nWin, nTotalBet)); break;
                case 2: StartCoroutine(BigWinLevel2(nWin, nTotalBet)); break;
                case 3: var run3 = StartCoroutine(BigWinLevel3(nWin, nTotalBet)); break;
            }



            return (level >= 0);
        }

        /// <summary>
        /// Stopping the title playback before reading its state length gives m_BigWinDelay a value
        /// before any win is shown. This matters because GetBigWinDelay adds the 2-second stop
        /// delay set here.
        /// </summary>
        void Awake()
        {
            m_BigWinTitleStopDelay = 2f;
            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
            }

            // EmeraldsEmitter is used here and in StopBigWin without a null check, so it must be
            // assigned in the scene. Only RunCoinShower tolerates it being missing.
            EmeraldsEmitter.Stop();
            if (null != CoinEmitter)
                CoinEmitter.Stop();

            StopBigWin();
        }

        public override void StopBigWin()
        {
            // This also cancels the title and coin shower coroutines started by a tier. An
            // interrupted celebration therefore never raises BigWinComplete.
            StopAllCoroutines();
            EmeraldsEmitter.Stop();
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
            ShowWinBigNumber(false, 0);
        }

        /// <summary>
        /// Ends after fSeconds plus one extra second. The tier coroutines wait on this before
        /// raising BigWinComplete.
        /// </summary>
        IEnumerator RunCoinShower(float fSeconds)
        {
            // Without coin particles, only the plain wait runs. This keeps the tier timing, but
            // the emeralds, camera and texture are never shown.
            if (null == CoinEmitter)
            {
                yield return new WaitForSeconds(fSeconds);
                yield break;
            }

            CoinEmitter.Play();

            if (null != EmeraldsEmitter)
            {
                EmeraldsEmitter.Play();
            }

            if (null != camPresentation)
            {
                camPresentation.enabled = true;
            }
            if (null != texPresentation)
            {
                texPresentation.enabled = true;
            }

            yield return new WaitForSeconds(fSeconds);
            
            CoinEmitter.Stop();
            if (null != EmeraldsEmitter)
            {
                EmeraldsEmitter.Stop();
            }

            // ParticleSystem.Stop only ends emission. The camera and texture stay on for one more
            // second so particles already emitted stay visible.
            yield return new WaitForSeconds(1f);

            if (null != camPresentation)
            {
                camPresentation.enabled = false;
            }
            if (null != texPresentation)
            {
                texPresentation.enabled = false;
            }

        }

        IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            // Copying the event to a local before the null check keeps a handler removed between
            // the check and the call from causing a null invocation.
            EventHandler<System.EventArgs> eventBigWinStart = BigWinStart;
            if (eventBigWinStart != null)
            {
                eventBigWinStart(this, System.EventArgs.Empty);
            }


            AudioManager manager = AudioManager.Get();
            if (null != manager)
            {
                manager.Play(Level0.Sound);
            }

          
            ShowWinBigNumber(true, nWin);
            // The title runs in parallel and hides the number after m_BigWinDelay plus 0.5
            // seconds. This can happen before the 3-second shower here ends.
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            // Yielding the nested coroutine holds BigWinComplete back until the whole shower,
            // including its trailing second, has finished.
            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            EventHandler<System.EventArgs> eventBigWinComplete = BigWinComplete;
            if (eventBigWinComplete != null)
            {
                eventBigWinComplete(this, System.EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            EventHandler<System.EventArgs> eventBigWinStart = BigWinStart;
            if (eventBigWinStart != null)
            {
                eventBigWinStart(this, System.EventArgs.Empty);
            }

            AudioManager manager = AudioManager.Get();
            if (null != manager)
            {
                manager.Play(Level1.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            EventHandler<System.EventArgs> eventBigWinComplete = BigWinComplete;
            if (eventBigWinComplete != null)
            {
                eventBigWinComplete(this, System.EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            EventHandler<System.EventArgs> eventBigWinStart = BigWinStart;
            if (eventBigWinStart != null)
            {
                eventBigWinStart(this, System.EventArgs.Empty);
            }

            AudioManager manager = AudioManager.Get();
            if (null != manager)
            {
                manager.Play(Level2.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));
           
            EventHandler<System.EventArgs> eventBigWinComplete = BigWinComplete;
            if (eventBigWinComplete != null)
            {
                eventBigWinComplete(this, System.EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            EventHandler<System.EventArgs> eventBigWinStart = BigWinStart;
            if(eventBigWinStart != null)
            {
                eventBigWinStart(this, System.EventArgs.Empty);
            }

            AudioManager manager = AudioManager.Get();
            if (null != manager)
            {
                manager.Play(Level3.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            EventHandler<System.EventArgs> eventBigWinComplete = BigWinComplete;
            if (eventBigWinComplete != null)
            {
                eventBigWinComplete(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the title, halts the animator after m_BigWinDelay, then hides the title and the
        /// number once titleStayTime has passed.
        /// </summary>
        IEnumerator BigWinTitleController(string animationName, float titleStayTime)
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

            // With no title animator, this ends after one frame, and the win number stays shown
            // until StopBigWin.
            yield return 0;
        }

        /// <summary>
        /// Example: a 1.5-second title state gives 3 plus 2, so 5 seconds.
        /// </summary>
        public override float GetBigWinDelay()
        {
            return m_BigWinDelay + m_BigWinTitleStopDelay;
        }

        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (null != UIMoney)
            {
                UIMoney.Reset();

                if (isActive)
                {
                    
                    // Sets two thirds of m_BigWinDelay split into 0.04-second steps, truncated by
                    // the int cast. For example, a delay of 3 gives 2 / 0.04 = 50.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - (m_BigWinDelay / 3)) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
    }
}
