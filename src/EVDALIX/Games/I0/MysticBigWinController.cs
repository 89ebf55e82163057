/*
 * Plays the big-win celebration. StartBigWin picks a tier from the win-to-bet ratio against the
 * inherited BigWinRatios, then starts that tier's coroutine. The coroutine raises BigWinStart,
 * plays the tier sound, shows the counting win amount, runs the title animation alongside the coin
 * shower, and raises BigWinComplete once the shower ends. Timings and names per tier come from the
 * nested constant classes. m_BigWinDelay comes from the title Animator's clip length and sets both
 * the title hold time and the money count-up speed. StopBigWin cancels all coroutines and switches
 * every element off, and Awake calls it so the scene starts hidden.
 */
using UnityEngine;
using EVDALIX.UI;
using Genesis.Presentation.Wincycle.BigWin;
using GAF.Core;
using System.Collections;
using Genesis.Audio;
using System;

namespace EVDALIX.Games.I0
{
    public class MysticBigWinController : BigWinController
    {
        [SerializeField]
        private Animator amiBigWinTitle;

        [SerializeField]
        private GAFMovieClip buddhaAnimation;

        [SerializeField]
        private UIMoneySpriteText UIMoney;

        [SerializeField]
        private ParticleSystem CoinEmitter;

        [SerializeField]
        private Camera camPresentation;

        [SerializeField]
        private UITexture texPresentation;

        [SerializeField]
        private string buddhaAudioKey;

        [SerializeField]
        private string coinShowerAudioKey;

        /// <summary>
        /// Level0 to Level3 only hold constants and are never instantiated. Level2 and Level3 share
        /// animation and sound and differ only in coin shower time.
        /// </summary>
        private abstract class Level0
        {
            public const float CoinShowerTime = 2.0f;
            public const string AnimationName = "BigWin";

            public const float TitleStayTime = 0.5f;
            public const string Sound = "Win.BigWin";
        }

        private abstract class Level1
        {
            public const float CoinShowerTime = 4.0f;
            public const string AnimationName = "ExtremeBigWin";

            public const float TitleStayTime = 2.0f;
            public const string Sound = "Win.ExtremeBigWin";
        }

        private abstract class Level2
        {
            public const float CoinShowerTime = 5.0f;
            public const string AnimationName = "UltraExtremeBigWin";

            public const float TitleStayTime = 2.0f;
            public const string Sound = "Win.UltraBigWin";
        }

        private abstract class Level3
        {
            public const float CoinShowerTime = 6.0f;
            public const string AnimationName = "UltraExtremeBigWin";

            public const float TitleStayTime = 2.0f;
            public const string Sound = "Win.UltraBigWin";
        }

        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // For example, a win of 500 on a bet of 20 gives a ratio of 25. A zero bet gives
            // infinity for a positive win, which meets every threshold, or NaN for a zero win,
            // which meets none.
            float fWithRatio = (float)nWin / (float)nTotalBet;

            // The tier is the number of thresholds reached, minus one, so the count of thresholds
            // met decides the tier, not their order. With thresholds 15, 30 and 50, a ratio of 35
            // gives 1. A ratio below every threshold leaves -1.
            int level = -1;
            for (int i = 0; i < BigWinRatios.Count; ++i)
            {
                if (fWithRatio >= BigWinRatios[i])
                    ++level;
            }

            if (level >= 0)
            {
                if (null != amiBigWinTitle)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // The delay is recomputed on each start as twice the length of the title
                    // Animator's current state.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
                }
            }

            // A tier above 3 matches no case, so no coroutine runs, yet the method still returns
            // true.
            switch (level)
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

            return level >= 0;
        }

        void Awake()
        {
            // This fixed two seconds is added to m_BigWinDelay in GetBigWinDelay.
            this.m_BigWinTitleStopDelay = 2.0f;
            if (null != amiBigWinTitle)
            {
                this.amiBigWinTitle.StopPlayback();
                this.m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
            }
            if (null != CoinEmitter)
                CoinEmitter.Stop();
            // Calling StopBigWin here hides the title, money, camera and texture before the first
            // frame.
            StopBigWin();
        }

        public override void StopBigWin()
        {
            // This cancels the tier, title and coin shower coroutines together, so a stopped
            // presentation never raises BigWinComplete.
            StopAllCoroutines();

            if (null != CoinEmitter)
                CoinEmitter.Stop();

            AudioManager amAudio = AudioManager.Get();
            if (null != amAudio)
            {
                // A fade time of zero stops both sounds at once.
                amAudio.StopSound(coinShowerAudioKey, 0.0f);
                amAudio.StopSound(buddhaAudioKey, 0.0f);
            }

            if (null != texPresentation)
                texPresentation.enabled = false;

            if (null != camPresentation)
                camPresentation.enabled = false;

            if (null != buddhaAnimation)
                buddhaAnimation.stop();

            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.gameObject.SetActive(false);
                amiBigWinTitle.Stop();
            }

            ShowWinBigNumber(false, 0);
        }

        private IEnumerator RunCoinShower(float fSeconds)
        {
            // With no emitter this only waits, so tier timing is kept but the camera, texture,
            // animation and sounds are not started.
            if (null == CoinEmitter)
            {
                yield return new WaitForSeconds(fSeconds);
            }
            else
            {
                CoinEmitter.Play();
                if (null != camPresentation) camPresentation.enabled = true;
                if (null != texPresentation) texPresentation.enabled = true;
                buddhaAnimation.play();
                AudioManager.Get().Play(buddhaAudioKey);
                AudioManager.Get().Play(coinShowerAudioKey);

                // Total run time is fSeconds plus one: emission and the shower sound fade stop
                // after fSeconds, and everything else stops a second later. For example, Level1
                // takes 5 seconds before BigWinComplete.
                yield return new WaitForSeconds(fSeconds);

                CoinEmitter.Stop();
                AudioManager.Get().StopSound(coinShowerAudioKey, 1.0f);
                yield return new WaitForSeconds(1.0f);

                AudioManager.Get().StopSound(buddhaAudioKey, 1.0f);
                buddhaAnimation.stop();
                if (null != camPresentation) camPresentation.enabled = false;
                if (null != texPresentation) texPresentation.enabled = false;
            }
        }

        private IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            if (null != BigWinStart) BigWinStart(this, System.EventArgs.Empty);

            AudioManager amAudio = AudioManager.Get();
            if (null != amAudio)
                amAudio.Play(Level0.Sound);

            ShowWinBigNumber(true, nWin);

            // The title coroutine is started without being awaited, so it runs alongside the
            // shower. Completion waits only for the shower.
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            if (null != BigWinComplete) BigWinComplete(this, System.EventArgs.Empty);
        }

        private IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            if (null != BigWinStart) BigWinStart(this, System.EventArgs.Empty);

            AudioManager amAudio = AudioManager.Get();
            if (null != amAudio)
                amAudio.Play(Level1.Sound);

            ShowWinBigNumber(true, nWin);


            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            if (null != BigWinComplete) BigWinComplete(this, System.EventArgs.Empty);
        }

        private IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            if (null != BigWinStart) BigWinStart(this, System.EventArgs.Empty);

            AudioManager amAudio = AudioManager.Get();
            if (null != amAudio)
                amAudio.Play(Level2.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            if (null != BigWinComplete) BigWinComplete(this, System.EventArgs.Empty);
        }

        private IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            if (null != BigWinStart) BigWinStart(this, System.EventArgs.Empty);

            AudioManager amAudio = AudioManager.Get();
            if (null != amAudio)
                amAudio.Play(Level3.Sound);

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            if (null != BigWinComplete) BigWinComplete(this, System.EventArgs.Empty);
        }

        private IEnumerator BigWinTitleController(string animationName, float titleStayTime)
        {
            if (null != amiBigWinTitle)
            {
                amiBigWinTitle.Play(animationName);
                // The title plays for m_BigWinDelay, then holds for titleStayTime, then it and the
                // money are hidden. With a 1.5 second clip, Level1 hides the title after 3 + 2 = 5
                // seconds.
                yield return new WaitForSeconds(m_BigWinDelay);

                amiBigWinTitle.Stop();
                yield return new WaitForSeconds(titleStayTime);

                this.amiBigWinTitle.gameObject.SetActive(false);
                ShowWinBigNumber(false, 0);
            }
            else
            {
                // Waits a single frame when there is no title Animator.
                yield return 0;
            }
        }

        public override float GetBigWinDelay()
        {
            return m_BigWinDelay + m_BigWinTitleStopDelay;
        }

        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (null != UIMoney)
            {
                // Every call resets the counter, so hiding is just a reset.
                UIMoney.Reset();

                if (isActive)
                {
                    // The update count is two thirds of the delay divided by 0.04, truncated. For
                    // example, a delay of 3 seconds gives 2 / 0.04 = 50.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3.0f) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
    }
}
