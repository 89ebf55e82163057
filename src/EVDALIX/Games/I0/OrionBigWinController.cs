/*
 * Runs the big-win presentation for one win: a title animation, a counting money display, a sound
 * and a coin-particle shower, scaled to how large the win is against the total bet. StartBigWin
 * picks a level and starts one level coroutine. That coroutine raises BigWinStart, plays the
 * level's sound, shows the number, runs the title coroutine alongside and waits for the coin
 * shower before raising BigWinComplete. StopBigWin halts every coroutine and hides all parts, and
 * Awake calls it so the controller starts hidden. m_BigWinDelay, taken from the title animator,
 * sets both the title timing and the money count speed.
 */
using System.Collections;
using UnityEngine;
using EVDALIX.UI;
using Genesis.Audio;
using Genesis.Presentation.Wincycle.BigWin;

namespace EVDALIX.Games.I0
{
    public class OrionBigWinController : BigWinController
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

        /// <summary>
        /// Per-level timing, title animation and sound constants. Levels 2 and 3 share the
        /// animation and sound and differ only in the coin shower length.
        /// </summary>
        private abstract class Level0
        {
            public const float   CoinShowerTime = 2.0f;
            public const string  AnimationName  = "BigWin";
            public const float   TitleStayTime  = 0.5f;
            public const string  Sound          = "Win.BigWin";
        }
        private abstract class Level1
        {
            public const float   CoinShowerTime = 4.0f;
            public const string  AnimationName  = "ExtremeBigWin";
            public const float   TitleStayTime  = 2.0f;
            public const string  Sound          = "Win.ExtremeBigWin";
        }
        private abstract class Level2
        {
            public const float   CoinShowerTime = 5.0f;
            public const string  AnimationName  = "UltraExtremeBigWin";
            public const float   TitleStayTime  = 2.0f;
            public const string  Sound          = "Win.UltraBigWin";
        }
        private abstract class Level3
        {
            public const float   CoinShowerTime = 6.0f;
            public const string  AnimationName  = "UltraExtremeBigWin";
            public const float   TitleStayTime  = 2.0f;
            public const string  Sound          = "Win.UltraBigWin";
        }

        /// <summary>
        /// Returns true when the win reaches at least one ratio in BigWinRatios, and false with
        /// nothing shown otherwise.
        /// </summary>
        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // With a zero bet and a positive win the float division gives infinity, so every ratio
            // is met. With both zero it gives NaN, no comparison succeeds and the method returns
            // false.
            float   fOdds   = (float)nWin / (float)nTotalBet;
            int     nLevel  = -1;

            // nLevel ends as the number of ratios met minus one. For example, if fOdds meets two
            // entries of the list, nLevel is 1 and BigWinLevel1 runs.
            for (int i = 0; i < BigWinController.BigWinRatios.Count; ++i)
            {
                if (fOdds >= BigWinController.BigWinRatios[i])
                {
                    ++nLevel;
                }
            }

            if (0 <= nLevel)
            {
                if (null != amiBigWinTitle)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // Refreshes the delay from the title animator's current layer-0 state. It is
                    // doubled, and both the title hold time and the money count rate in
                    // ShowWinBigNumber depend on it.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
                }
            }

            switch (nLevel)
            {
            case 0:
                StartCoroutine(BigWinLevel0(nWin, nTotalBet));
                break;

            case 1:
                StartCoroutine(BigWinLevel1(nWin, nTotalBet));
                break;
            case 2:
                StartCoroutine(BigWinLevel2(nWin, nTotalBet));
                break;
            case 3:
                StartCoroutine(BigWinLevel3(nWin, nTotalBet));
                break;
            }

            return  (0 <= nLevel);
        }

        /// <summary>
        /// Seeds the two delays that GetBigWinDelay adds together, then forces the hidden state
        /// through StopBigWin.
        /// </summary>
        private void Awake()
        {
            m_BigWinTitleStopDelay = 2.0f;

            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
            }

            if (null != CoinEmitter)
                CoinEmitter.Stop();
            StopBigWin();
        }

        public override void StopBigWin()
        {
            // Also stops a level coroutine before it reaches BigWinComplete, so that event is not
            // raised for an interrupted big win.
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
                amiBigWinTitle   .gameObject.SetActive(false);
                amiBigWinTitle   .Stop();
            }

            ShowWinBigNumber(false, 0);
        }

        /// <summary>
        /// Turns the presentation camera and texture on only while an emitter exists. Without one
        /// it just waits the same time.
        /// </summary>
        private IEnumerator RunCoinShower(float fSeconds)
        {
            if (null != CoinEmitter)
            {
                CoinEmitter.Play();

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

                // Keeps the camera and texture on for one more second after emission stops, before
                // turning them off.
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
        }

        /// <summary>
        /// The title coroutine is started without waiting. Only the coin shower decides when
        /// BigWinComplete fires, so the title may still be running afterwards.
        /// </summary>
        private IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, System.EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level0.Sound);
            }

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            yield return    StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, System.EventArgs.Empty);
            }
        }
        private IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, System.EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level1.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return    StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, System.EventArgs.Empty);
            }
        }
        private IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, System.EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level2.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine  (   BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return    StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, System.EventArgs.Empty);
            }
        }
        private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            if (null != BigWinStart)
            {
                BigWinStart(this, System.EventArgs.Empty);
            }

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level3.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return    StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            if (null != BigWinComplete)
            {
                BigWinComplete(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the title for m_BigWinDelay, holds it for titleStayTime, then hides it and clears
        /// the money display. For level 0 that is m_BigWinDelay plus 0.5 seconds.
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
            }
            else
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Total time callers wait for the title: the animation delay plus the fixed 2-second stop
        /// delay set in Awake.
        /// </summary>
        public override float GetBigWinDelay()
        {
            return m_BigWinDelay + m_BigWinTitleStopDelay;
        }

        /// <summary>
        /// Always resets the display first. Only when activating does it set a new amount and count
        /// speed.
        /// </summary>
        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (null != UIMoney)
            {
                UIMoney.Reset();

                if (isActive)
                {
                    // UpdateCount is the number of 0.04-second steps in two thirds of
                    // m_BigWinDelay. For example, a delay of 1.2 gives (1.2 - 0.4) / 0.04 = 20
                    // steps.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3) / 0.04f);//アニメーションが終わる前にカウント
                    UIMoney.Money = money;
                }
            }
        }
    }
}
