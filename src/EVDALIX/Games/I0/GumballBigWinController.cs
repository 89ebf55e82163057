/*
 * Plays a tiered big-win presentation when a win is large relative to the total bet. StartBigWin
 * picks a level from the inherited BigWinRatios thresholds and starts one of four level
 * coroutines. Each level coroutine raises BigWinStart, plays a sound, shows the win amount, runs
 * the title animation alongside a coin shower, and raises BigWinComplete when the shower ends.
 * m_BigWinDelay is shared state: it sets how long the title animation runs, how fast the money
 * counter updates and what GetBigWinDelay reports. StopBigWin cancels every running coroutine and
 * hides all presentation parts, and Awake calls it so the object starts hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using EVDALIX.UI;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
    public class GumballBigWinController : Genesis.Presentation.Wincycle.BigWin.BigWinController
    {
        #region Level Setting
        /// <summary>
        /// Level0 to Level3 only hold constants, and each level coroutine reads its own class. All
        /// four use the same animation name, and Level2 and Level3 share a sound.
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
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 2f;

            public const string Sound = "Win.ExtremeBigWin";
        }

        private abstract class Level2
        {
            public const float CoinShowerTime = 5f;
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 2f;

            public const string Sound = "Win.UltraBigWin";
        }

        private abstract class Level3
        {
            public const float CoinShowerTime = 6f;
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 2f;

            public const string Sound = "Win.UltraBigWin";
        }
        #endregion Level Setting
        #region UI Component
        [SerializeField]
        private Animator amiBigWinTitle = null;

        [SerializeField]
        private UIMoneySpriteText UIMoney = null;
        [SerializeField]
        private ParticleSystem CoinEmitter = null;

        [SerializeField]
        private Camera camPresentation = null;
        [SerializeField]
        private UITexture texPresentation = null;


        /// <summary>
        /// Doubles the title animation's state length to give m_BigWinDelay, and is also the stop
        /// delay that Awake sets.
        /// </summary>
        private const float tempVar = 2;
        #endregion UI Component
        #region Big Win Interface
        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // Determine level
            float fWinRatio = (float)nWin / (float)nTotalBet;
            // Starts at -1 so that meeting no threshold means no big win. Each threshold the ratio
            // meets adds one, so the result does not depend on the order of BigWinRatios. For
            // example, with thresholds 10, 20 and 30 and a win of 25 times the bet, two thresholds
            // are met and nLevel becomes 1. If nTotalBet is zero, the float division gives
            // Infinity, or NaN when nWin is also zero, and NaN meets no threshold.
            int nLevel = -1;
            for (int i = 0; i < BigWinRatios.Count; i++)
            {
                if (fWinRatio >= BigWinRatios[i])
                    nLevel++;
            }

            if (nLevel >= 0)
            {
                if (amiBigWinTitle != null)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // Reads the state length again after activation, so the delay follows the
                    // title's current state rather than the value computed in Awake.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * tempVar;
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
                // Any level of 3 or more, which needs more than four thresholds, uses the Level3
                // settings.
                default:
                    StartCoroutine(BigWinLevel3(nWin, nTotalBet));
                    break;
            }

            return (nLevel >= 0);
        }
        void Awake()
        {
			// 设置关闭延时
			m_BigWinTitleStopDelay = tempVar;
			// 初始化
			if (amiBigWinTitle != null)
            {
                amiBigWinTitle.StopPlayback();
                // With a state length of 1.5 s, m_BigWinDelay becomes 3 s, and GetBigWinDelay
                // reports 3 + 2 = 5 s.
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * tempVar;
            }
            // CoinEmitter may be unassigned here and in StopBigWin, as in
            // RunCoinShower.
            if (CoinEmitter != null)
                CoinEmitter.Stop();
            StopBigWin();
        }
        public override void StopBigWin()
        {
            // Stopping all coroutines also cancels a level coroutine before it raises
            // BigWinComplete, so listeners get no completion event for a stopped win.
            base.StopAllCoroutines();
            if (CoinEmitter != null)
                CoinEmitter.Stop();
            if (camPresentation != null)
                camPresentation.enabled = false;
            if (texPresentation != null)
                texPresentation.enabled = false;
            if (amiBigWinTitle != null)
            {
                this.amiBigWinTitle.gameObject.SetActive(false);
                this.amiBigWinTitle.Stop();
            }
            ShowWinBigNumber(false, 0);
        }
        /// <summary>
        /// With no emitter, this only waits, and the presentation camera and texture are never
        /// enabled. Otherwise the camera and texture stay enabled for one second after the emitter
        /// stops.
        /// </summary>
        IEnumerator RunCoinShower(float fSeconds)
        {
            if (null == CoinEmitter)
            {
                yield return new WaitForSeconds(fSeconds);
            }
            else
            {
                CoinEmitter.Play();
                if (camPresentation != null)
                    camPresentation.enabled = true;
                if (texPresentation != null)
                    texPresentation.enabled = true;

                yield return new WaitForSeconds(fSeconds);
                CoinEmitter.Stop();
                yield return new WaitForSeconds(1);
                if (camPresentation != null)
                    camPresentation.enabled = false;
                if (texPresentation != null)
                    texPresentation.enabled = false;
            }
        }
        #endregion BigWin Interface
        #region Animation Coroutine
        IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            {
                var e = BigWinStart;
                if (e != null) e(this, EventArgs.Empty);
            }
            AudioManager soundSystem = AudioManager.Get();
            if (null != soundSystem)
                soundSystem.Play(Level0.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            // The title coroutine is started but not awaited, so BigWinComplete follows the coin
            // shower's duration, not the title's. The win number can be hidden by the title
            // coroutine before the shower ends.
            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));
            {
                var e = BigWinComplete;
                if (e != null) e(this, EventArgs.Empty);
            }
        }
        IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            {
                var e = BigWinStart;
                if (e != null) e(this, EventArgs.Empty);
            }
            AudioManager soundSystem = AudioManager.Get();
            if (null != soundSystem)
                soundSystem.Play(Level1.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));
            {
                var e = BigWinComplete;
                if (e != null) e(this, EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            {
                var e = BigWinStart;
                if (e != null) e(this, EventArgs.Empty);
            }
            AudioManager soundSystem = AudioManager.Get();
            if (null != soundSystem)
                soundSystem.Play(Level2.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));
            {
                var e = BigWinComplete;
                if (e != null) e(this, EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            {
                var e = BigWinStart;
                if (e != null) e(this, EventArgs.Empty);
            }
            AudioManager soundSystem = AudioManager.Get();
            if (null != soundSystem)
                soundSystem.Play(Level3.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));
            {
                var e = BigWinComplete;
                if (e != null) e(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The title plays for m_BigWinDelay, then holds for titleStayTime before being deactivated
        /// together with the win number. With no animator, it finishes after one frame and leaves
        /// the number showing.
        /// </summary>
        IEnumerator BigWinTitleController(string animationName, float titleStayTime)
        {
            if (amiBigWinTitle != null)
            {
                this.amiBigWinTitle.Play(animationName);
                yield return new WaitForSeconds(m_BigWinDelay);

                this.amiBigWinTitle.Stop();
                yield return new WaitForSeconds(titleStayTime);
                this.amiBigWinTitle.gameObject.SetActive(false);
                ShowWinBigNumber(false, 0);
            }
            else
            {
                yield return 0;
            }
        }
        #endregion Animation Coroutine

        #region override Interface
        public override float GetBigWinDelay()
        {
            // m_BigWinTitleStopDelay is set to 2 in Awake, so callers wait for the title animation
            // plus that fixed tail.
            return (m_BigWinDelay + m_BigWinTitleStopDelay);
        }

        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (UIMoney != null)
            {
                // The counter is always reset, so a call with isActive set to false only clears
                // it.
                UIMoney.Reset();
                if (isActive)
                {
                    // The counter runs over two thirds of m_BigWinDelay in 0.04 steps. For
                    // example, a 3 s delay gives (3 - 1) / 0.04 = 50.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3f) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
        #endregion override Interface
    }
}
