/*
 * Plays the tiered big-win presentation for a slot. StartBigWin turns the win-to-bet ratio into a
 * tier, records that tier's title time for GetBigWinDelay and starts one of four level coroutines.
 * Each level coroutine raises BigWinStart, plays the tier sound, shows the amount, runs the title
 * animation alongside a coin shower and raises BigWinComplete when the shower ends. StopBigWin
 * cancels every running coroutine and hides the emitter, presentation camera, texture, title and
 * number, and Awake calls it so nothing shows at start. m_BigWinDelay, taken from the title
 * animator's state length, sets the UIMoney update count.
 */
using UnityEngine;
using System.Collections;
using Genesis.Audio;
using Genesis.Presentation.Wincycle.BigWin;
using System;


namespace EVDALIX.Games.I0
{
    public class Bit8BigWinController : BigWinController
    {
        /// <summary>
        /// Per-tier constants grouped in classes that are never instantiated; Level3 shares
        /// Level2's animation, coin time and sound and differs only by a longer title stay.
        /// </summary>
        private abstract class Level0
        {
            public const float CoinShowerTime = 2.0f;
            public const string AnimationName = "BigWin";
            public const float TitleStayTime = 2.0f;
            public const string Sound = "Win.BigWin";
        }
        private abstract class Level1
        {
            public const float CoinShowerTime = 4.0f;
            public const string AnimationName = "8BitBigWin-Extreme";
            public const float TitleStayTime = 4.3f;
            public const string Sound = "Win.ExtremeBigWin";
        }
        private abstract class Level2
        {
            public const float CoinShowerTime = 5.0f;
            public const string AnimationName = "8BitBigWin-Ultra";
            public const float TitleStayTime = 5.4f;
            public const string Sound = "Win.UltraBigWin";
        }
        private abstract class Level3
        {
            public const float CoinShowerTime = 5.0f;
            public const string AnimationName = "8BitBigWin-Ultra";
            public const float TitleStayTime = 6.4f;
            public const string Sound = "Win.UltraBigWin";
        }
        
        [SerializeField] private Animator amiBigWinTitle;
        
        [SerializeField] private EVDALIX.UI.UIMoneySpriteText UIMoney;

        [SerializeField] private ParticleSystem CoinEmitter;
        [SerializeField] private UnityEngine.Camera camPresentation;
        [SerializeField] private UITexture texPresentation;


        /// <summary>
        /// Seconds returned by GetBigWinDelay; 2.3 holds only until a StartBigWin call reaches a
        /// tier, and a call that reaches no tier leaves the value unchanged.
        /// </summary>
        private float bit8bigWinDelay = 2.3f;
        
        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            

            // A zero bet gives infinity for a positive win, which passes every threshold, and NaN
            // for a zero win, which passes none.
            float fBigWinRatio = nWin / (float)nTotalBet;
            int nLevel = -1;
            
            // nLevel is the number of thresholds reached minus one, so with ascending ratios it is
            // the index of the highest one reached; e.g. ratios 10, 25, 50 and a ratio of 30 meet
            // two thresholds, giving tier 1.
            for (int ii = 0; ii < BigWinRatios.Count; ii++) if (fBigWinRatio >= BigWinRatios[ii]) nLevel++;


            if (nLevel >= 0)
            {
                if (amiBigWinTitle != null)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // Twice the length of the title animator's current layer-0 state, read before
                    // the tier animation is played; ShowWinBigNumber uses it.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
                }
            }
            switch (nLevel)
            {
                case -1:
                    break;
                case 0:
                    // These values match each tier's TitleStayTime, including Level3's 6.4 in the
                    // default branch.
                    bit8bigWinDelay =2.0f;
                    StartCoroutine(BigWinLevel0(nWin, nTotalBet));
                    break;
                case 1:
                    bit8bigWinDelay = 4.3f;
                    StartCoroutine(BigWinLevel1(nWin, nTotalBet));
                    break;
                case 2:
                    bit8bigWinDelay = 5.4f;
                    StartCoroutine(BigWinLevel2(nWin, nTotalBet));
                    break;
                // A tier of three or more lands here and uses the Level3 values.
                default:
                    bit8bigWinDelay = 6.4f;
                    StartCoroutine(BigWinLevel3(nWin, nTotalBet));
                    break;
            }

            // False tells the caller no presentation was started.
            return (nLevel >= 0);
        }
        
        void Awake()
        {
            m_BigWinTitleStopDelay = 2.0f;
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
            }

            if (null != CoinEmitter)
                CoinEmitter.Stop();
            
            // Leaves the camera, texture and title object disabled and UIMoney reset until a tier
            // is started.
            StopBigWin();

        }
        public override void StopBigWin()
        {
            // Cancels level, title and shower coroutines alike, so a stopped run never raises
            // BigWinComplete.
            StopAllCoroutines();
            if (null != CoinEmitter)
                CoinEmitter.Stop();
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

        IEnumerator RunCoinShower(float fSeconds)
        {
            if (null != CoinEmitter)
            {
                CoinEmitter.Play();
                
                if (camPresentation != null)
                    camPresentation.enabled = true;
                
                if (texPresentation != null)
                    texPresentation.enabled = true;
                
                yield return new WaitForSeconds(fSeconds);

                CoinEmitter.Stop();
                // Emission has stopped but the camera and texture stay on one more second, so with
                // an emitter a shower lasts fSeconds plus one, e.g. 3 seconds for Level0; without
                // an emitter it lasts fSeconds.
                yield return new WaitForSeconds(1f);

                if (camPresentation != null)
                    camPresentation.enabled = false;
                
                if (texPresentation != null)
                    texPresentation.enabled = false;
            }
            else
            {
                yield return new WaitForSeconds(fSeconds);
            }

            yield break;
        }

        IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            EventHandler<EventArgs> handler = BigWinStart;
            if (handler != null) handler(this, EventArgs.Empty);

            AudioManager aManager = AudioManager.Get();
            if (null != aManager)
                aManager.Play(Level0.Sound);

            ShowWinBigNumber(true, nWin);

            // The title coroutine is not awaited, so it may end before or after completion: Level0
            // hides the title at 2.0 s and completes at 3 s, while Level3 completes at 6 s and
            // hides the title at 6.4 s.
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            handler = BigWinComplete;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            EventHandler<EventArgs> handler = BigWinStart;
            if (handler != null) handler(this, EventArgs.Empty);

            AudioManager aManager = AudioManager.Get();
            if (null != aManager)
                aManager.Play(Level1.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            handler = BigWinComplete;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            EventHandler<EventArgs> handler = BigWinStart;
            if (handler != null) handler(this, EventArgs.Empty);

            AudioManager aManager = AudioManager.Get();
            if (null != aManager)
                aManager.Play(Level2.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            handler = BigWinComplete;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            EventHandler<EventArgs> handler = BigWinStart;
            if (handler != null) handler(this, EventArgs.Empty);

            AudioManager aManager = AudioManager.Get();
            if (null != aManager)
                aManager.Play(Level3.Sound);

            ShowWinBigNumber(true, nWin);

            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));

            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            handler = BigWinComplete;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        IEnumerator BigWinTitleController(string animationName, float titleStayTime)
        {
            if (amiBigWinTitle != null)
            {
                // Restarts the named state from its beginning on layer 0, then hides the title and
                // clears the amount once titleStayTime has passed.
                amiBigWinTitle.Play(animationName, 0, 0f);
                yield return new WaitForSeconds(titleStayTime);
                amiBigWinTitle.gameObject.SetActive(false);
                ShowWinBigNumber(false, 0);
            }
            else
            {
                // Without an animator it only waits one frame and leaves the amount on screen.
                yield return 0;
            }
        }

        public override float GetBigWinDelay()
        {
            return bit8bigWinDelay;
        }
        
        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (UIMoney != null)
            {
                // Reset runs on every call, so hiding is a reset without a new amount.
                UIMoney.Reset();
                if (isActive)
                {
                    // Two thirds of m_BigWinDelay divided into 0.04 steps and truncated by the
                    // cast; e.g. a delay of 3.0 gives about 2.0 / 0.04, roughly 50.
                    UIMoney.UpdateCount =  (int)((m_BigWinDelay - (m_BigWinDelay / 3.0f)) / 0.04f);       
                    UIMoney.Money = money;
                }
            }
        }
    }
}
