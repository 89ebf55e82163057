/*
 * Plays a tiered big-win presentation for a spin, chosen by how many configured ratios the
 * win-to-bet ratio reaches. StartBigWin picks a level and starts that level's coroutine. The
 * coroutine raises BigWinStart, plays the level's sound, shows the counting money text and runs
 * the title animation alongside a timed coin shower, then raises BigWinComplete. m_BigWinDelay,
 * taken from the title animator, is shared by the title timing, the money count speed and
 * GetBigWinDelay. StopBigWin cancels every running coroutine and hides every visual.
 */
using System.Collections;
using EVDALIX.UI;
using Genesis.Audio;
using Genesis.Presentation.Wincycle.BigWin;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class BSDBigWinController : BigWinController
    {
        /// <summary>
        /// Title animator; the length of its current layer-0 state, doubled, becomes m_BigWinDelay.
        /// </summary>
        [SerializeField]
        UnityEngine.Animator amiBigWinTitle;
        [SerializeField] private UIMoneySpriteText UIMoney;
        [SerializeField] private ParticleSystem[] CoinEmitter;
        /// <summary>
        /// The camera and texture are turned on only while coins are emitting, plus one second
        /// after.
        /// </summary>
        [SerializeField] private Camera camPresentation;
        [SerializeField] private UITexture texPresentation;

        /// <summary>
        /// Constant holders only: one per tier, giving shower seconds, animator state name, title
        /// hold seconds and sound key.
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
            public const float CoinShowerTime = 2.5f;
            public const string AnimationName = "ExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.ExtremeBigWin";
        }

        abstract class Level2
        {
            public const float CoinShowerTime = 2.5f;
            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        abstract class Level3
        {
            public const float CoinShowerTime = 2.5f;
            public const string AnimationName = "UltraExtremeBigWin";
            public const float TitleStayTime = 2f;
            public const string Sound = "Win.UltraBigWin";
        }

        /// <summary>
        /// The level is a count of ratios reached, not an index, so order in BigWinRatios does not
        /// matter. For example, with ratios {10, 25, 50}, a win of 300 on a bet of 10 gives 30,
        /// which reaches 10 and 25, so the level goes from -1 to 1 and BigWinLevel1 runs.
        /// </summary>
        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            int nBigWinLevel = -1;
            // Float division: a zero bet with a positive win gives infinity, which reaches every
            // ratio and picks the highest level, while zero over zero gives NaN, which reaches
            // none and yields -1.
            float fBigWinDivide = (float)nWin / nTotalBet;
            for (int i = 0; i < BigWinRatios.Count; i++)
            {
                if (fBigWinDivide >= BigWinRatios[i])
                {
                    nBigWinLevel++;
                }
            }

            if (nBigWinLevel >= 0)
            {
                if (amiBigWinTitle != null)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // Re-read after the title object is activated, so the delay reflects the
                    // animator's state at the time the win starts.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2f;
                }
            }

            switch (nBigWinLevel)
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
                // Any level of 3 or more uses the Level3 settings.
                default:
                    StartCoroutine(BigWinLevel3(nWin, nTotalBet));
                    break;
            }

            // False means no big win was started and nothing was shown.
            return nBigWinLevel >= 0;
        }

        /// <summary>
        /// Sets the fixed 2-second title stop delay, primes m_BigWinDelay, and then runs StopBigWin
        /// so the controller starts with everything hidden.
        /// </summary>
        void Awake()
        {
            m_BigWinTitleStopDelay = 2f;
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2f;
            }
            stopParticles();
            StopBigWin();
        }

        public override void StopBigWin()
        {
            // Also cancels any level coroutine in progress, so BigWinComplete is not raised for a
            // big win stopped part-way.
            StopAllCoroutines();
            stopParticles();
            if (camPresentation != null)
                camPresentation.enabled = false;
            if (texPresentation != null)
                texPresentation.enabled = false;
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.gameObject.SetActive(false);
                amiBigWinTitle.Stop();
            }
            ShowWinBigNumber(false, 0);
        }

        /// <summary>
        /// Only element 0 decides the path: without it the coroutine just waits fSeconds, and with
        /// it the shower takes fSeconds plus one extra second, so the last coins can finish before
        /// the camera and texture are turned off.
        /// </summary>
        IEnumerator RunCoinShower(float fSeconds)
        {
            if (null == CoinEmitter[0])
            {
                yield return new WaitForSeconds(fSeconds);
            }
            else
            {
                playParticles();

                if(camPresentation != null)
                    camPresentation.enabled = true;
                if(texPresentation != null)
                    texPresentation.enabled = true;

                yield return new WaitForSeconds(fSeconds);
                stopParticles();

                yield return new WaitForSeconds(1f);

                if (camPresentation != null)
                    camPresentation.enabled = false;
                if (texPresentation != null)
                    texPresentation.enabled = false;
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check and call. The title coroutine is
        /// started without waiting, so BigWinComplete fires when the coin shower ends, even if the
        /// title is still holding.
        /// </summary>
        IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            var handler = BigWinStart;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
            var audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level0.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            // Waiting on the nested coroutine keeps the completion event behind the full shower
            // time.
            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));
            handler = BigWinComplete;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            var handler = BigWinStart;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
            var audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level1.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));
            handler = BigWinComplete;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            var handler = BigWinStart;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
            var audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level2.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));
            handler = BigWinComplete;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            var handler = BigWinStart;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
            var audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level3.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));
            handler = BigWinComplete;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the named state from its start, waits m_BigWinDelay, stops the animator, and holds
        /// titleStayTime before hiding the title and the money. With no animator, the coroutine
        /// just ends after one frame.
        /// </summary>
        IEnumerator BigWinTitleController(string animationName, float titleStayTime)
        {
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.Play(animationName, 0, 0f);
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
        /// Seconds for callers to wait: the title play time plus the 2 seconds set in Awake.
        /// </summary>
        public override float GetBigWinDelay()
        {
            return m_BigWinDelay + m_BigWinTitleStopDelay;
        }

        /// <summary>
        /// Resets the money text on every call, so a false call clears it.
        /// </summary>
        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (UIMoney != null)
            {
                UIMoney.Reset();
                if (isActive)
                {
                    //タイトルが出ている途中でだんだん伸びてしまう用にする
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3f) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }

        /// <summary>
        /// Walks exactly the first three slots of CoinEmitter and skips any empty one.
        /// </summary>
        private void stopParticles()
        {
            for(int i=0;i<3;i++)
            {
                if (null != CoinEmitter[i])
                {
                    CoinEmitter[i].Stop();
                }
            }
        }

        /// <summary>
        /// Uses the same three slots as stopParticles, so every emitter started here is also
        /// stopped there.
        /// </summary>
        private void playParticles()
        {
            for (int i = 0; i < 3; i++)
            {
                if (null != CoinEmitter[i])
                {
                    CoinEmitter[i].Play();
                }
            }
        }
    }
}
