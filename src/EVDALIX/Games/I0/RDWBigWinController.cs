using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis;
using Genesis.Audio;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.Wincycle.BigWin;
using System;
using EVDALIX.UI;


namespace EVDALIX.Games.I0
{
    public class RDWBigWinController : Genesis.Presentation.Wincycle.BigWin.BigWinController
    {
        [SerializeField]
        Animator amiBigWinTitle = null;
        [SerializeField]
        UIMoneySpriteText UIMoney;
        [SerializeField]
        ParticleSystem CoinEmitter;
        [SerializeField]
        private Camera camPresentation;
        [SerializeField]
        private UITexture texPresentation;


        /// <summary>
        /// Class holding information for a Big Win level.
        /// </summary>
        private abstract class Level0
        {
            /// <summary>
            /// Time in seconds for coin shower to be active.
            /// </summary>
            public const float CoinShowerTime = 2f;

            /// <summary>
            /// Name of the Animation state to play.
            /// </summary>
            public const string AnimationName = "BigWin";

            /// <summary>
            /// Time in seconds for Title to actually show text.
            /// </summary>
            public const float TitleStayTime = 0.5f;

            /// <summary>
            /// Name of Sound to play from SoundData.
            /// </summary>
            public const string Sound = "Win.BigWin";
        }

        /// <summary>
        /// Class holding information for a Big Win level.
        /// </summary>
        private abstract class Level1
        {
            /// <summary>
            /// Time in seconds for coin shower to be active.
            /// </summary>
            public const float CoinShowerTime = 4f;

            /// <summary>
            /// Name of the Animation state to play.
            /// </summary>
            public const string AnimationName = "ExtremeBigWin";

            /// <summary>
            /// Time in seconds for Title to actually show text.
            /// </summary>
            public const float TitleStayTime = 1.5f;

            /// <summary>
            /// Name of Sound to play from SoundData.
            /// </summary>
            public const string Sound = "Win.ExtremeBigWin";
        }

        /// <summary>
        /// Class holding information for a Big Win level.
        /// </summary>
        private abstract class Level2
        {
            /// <summary>
            /// Time in seconds for coin shower to be active.
            /// </summary>
            public const float CoinShowerTime = 5f;

            /// <summary>
            /// Name of the Animation state to play.
            /// </summary>
            public const string AnimationName = "UltraExtremeBigWin";

            /// <summary>
            /// Time in seconds for Title to actually show text.
            /// </summary>
            public const float TitleStayTime = 1.5f;

            /// <summary>
            /// Name of Sound to play from SoundData.
            /// </summary>
            public const string Sound = "Win.UltraBigWin";
        }

        /// <summary>
        /// Class holding information for a Big Win level.
        /// </summary>
        private abstract class Level3
        {
            /// <summary>
            /// Time in seconds for coin shower to be active.
            /// </summary>
            public const float CoinShowerTime = 6f;

            /// <summary>
            /// Name of the Animation state to play.
            /// </summary>
            public const string AnimationName = "UltraExtremeBigWin";

            /// <summary>
            /// Time in seconds for Title to actually show text.
            /// </summary>
            public const float TitleStayTime = 1.5f;

            /// <summary>
            /// Name of Sound to play from SoundData.
            /// </summary>
            public const string Sound = "Win.UltraBigWin";
        }

        bool bIsPlaying = false;
        public bool m_bIsPlaying
        {
            get { return bIsPlaying; }
            set { bIsPlaying = value; }
        }

        /// <summary>
        /// Start the big-win feedback.
        /// 
        /// The level played is picked by how many big-win ratios the ratio of win to bet reaches.
        /// </summary>
        /// <param name="nWin">The amount won.</param>
        /// <param name="nTotalBet">The total amount wagered.</param>
        /// <returns>True if Big win will play.</returns>
        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // Clears any celebration already running, so a new start never overlaps the coroutines
            // of an earlier one.
            base.StopAllCoroutines();

            // Both operands are cast to float, so a zero total bet does not throw; it gives
            // infinity (or NaN for a zero win), and NaN fails every ratio test.
            float wonBetRatio = (float)nWin / (float)nTotalBet;

            // The level is the number of ratios reached minus one, so it depends on the ratios
            // being listed in ascending order. With ratios 15, 30, 50 and 100, a win of 40 on a
            // bet of 1 reaches two of them and gives level 1.
            int BigWinType = -1;
            // Only levels 0 to 3 have a coroutine below; a ratio list longer than four can yield a
            // level that plays nothing yet still returns true.
            for (int i = 0; i < Genesis.Presentation.Wincycle.BigWin.BigWinController.BigWinRatios.Count; i++)
            {
                if (wonBetRatio >= Genesis.Presentation.Wincycle.BigWin.BigWinController.BigWinRatios[i])
                {
                    BigWinType++;
                }                
            }

            if ( (BigWinType >= 0 ) 
                && (amiBigWinTitle != null))
            {
                amiBigWinTitle.gameObject.SetActive(true);
                // The delay is re-read from whatever state the title animator is in when it is
                // activated, so it replaces the doubled value set in Awake.
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length;
            }

            switch (BigWinType)
            {
                case 0:
                    Coroutine coReturn = StartCoroutine(BigWinLevel0(nWin, nTotalBet));
                    break;
                case 1:
                    Coroutine coReturn1 = StartCoroutine(BigWinLevel1(nWin, nTotalBet));
                    break;
                case 2:
                    Coroutine coReturn2 = StartCoroutine(BigWinLevel2(nWin, nTotalBet));
                    break;
                case 3:
                    StartCoroutine(BigWinLevel3(nWin, nTotalBet));
                    break;
            }

            // Reports whether a level was chosen; a ratio below the first threshold returns false
            // and nothing is shown.
            return BigWinType >= 0;
        }

        void Awake()
        {
            // Fixed extra time that GetBigWinDelay adds to the title animation length.
            m_BigWinTitleStopDelay = 2.0f;

            if(amiBigWinTitle != null)
            {
                amiBigWinTitle.StopPlayback();
                // Uses twice the current state length until StartBigWin measures the title again.
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2;
            }

            if (null != CoinEmitter)
                CoinEmitter.Stop();
            StopBigWin();
        }

        /// <summary>
        /// Stops the Big Win feedback, if playing.
        /// </summary>
        public override void StopBigWin()
        {
            // Ends the level, title and coin-shower coroutines together, so the complete event is
            // never raised for a stopped celebration.
            base.StopAllCoroutines();
            bIsPlaying = false;
            if (null != CoinEmitter)
                CoinEmitter.Stop();
            if(camPresentation != null)
                camPresentation.enabled = false;
            if(texPresentation != null)
                texPresentation.enabled = false;
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.gameObject.SetActive(false);
                amiBigWinTitle.Stop();
            }

            // Clears the money display back to its reset state.
            ShowWinBigNumber(false, 0);
        }

        /// <summary>
        /// Runs the coin-shower feedback; this is independent of the sound and the title feedback
        /// and is, currently, the final feedback shown.
        /// </summary>
        /// <param name="fSeconds">Time in seconds for the coin shower to be active.</param>
        /// <returns>IEnumerator block.</returns>
        IEnumerator RunCoinShower(float fSeconds)
        {
            if (null != CoinEmitter)
            {
                // The presentation camera and texture are turned on only while coins are falling,
                // plus one second after.
                CoinEmitter.Play();

                if(camPresentation != null)
                    camPresentation.enabled = true;

                if(texPresentation != null)
                    texPresentation.enabled = true;

                yield return new WaitForSeconds(fSeconds);
                CoinEmitter.Stop();
                // Gives coins already emitted one more second to fall before the camera and
                // texture are turned off.
                yield return new WaitForSeconds(1.0f);
                if(camPresentation != null)
                    camPresentation.enabled = false;

                if(texPresentation != null)
                    texPresentation.enabled = false;

                // The playing flag is cleared only on this path; with no emitter it stays true
                // after the shower time passes.
                bIsPlaying = false;
            }
            else
            {
                // Without an emitter only the shower time passes.
                yield return new WaitForSeconds(fSeconds);
            }
        }

        /// <summary>
        /// Plays the Level 0 big-win feedback (lowest ratio that can be triggered).
        /// </summary>
        IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            bIsPlaying = true;

            // Copies the event into a local first so a listener removed between the null check and
            // the call cannot cause a null call.
            EventHandler<EventArgs> handlerBigWinStart = BigWinStart;
            if (null != handlerBigWinStart)
            {
                handlerBigWinStart(this, EventArgs.Empty);
            }

            AudioManager mgrAudio = AudioManager.Get();
            if (null != mgrAudio)
            {
                mgrAudio.Play(Level0.Sound);
            }

            ShowWinBigNumber(true, nWin);

            // The title runs on its own alongside the shower; only the shower is awaited before
            // the complete event is raised.
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            // The coin shower is the longest part, so its end marks the end of the whole
            // celebration.
            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            EventHandler<EventArgs> handlerBigWinComplete = BigWinComplete;
            if (null != handlerBigWinComplete)
            {
                handlerBigWinComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the Level 1 big-win feedback.
        /// </summary>
        IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            bIsPlaying = true;

            EventHandler<EventArgs> handlerBigWinStart = BigWinStart;
            if (null != handlerBigWinStart)
            {
                handlerBigWinStart(this, EventArgs.Empty);
            }

            AudioManager mgrAudio = AudioManager.Get();
            if (null != mgrAudio)
            {
                mgrAudio.Play(Level1.Sound);
            }

            ShowWinBigNumber(true, nWin);

            Coroutine coReturn = StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            EventHandler<EventArgs> handlerBigWinComplete = BigWinComplete;
            if (null != handlerBigWinComplete)
            {
                handlerBigWinComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the Level 2 big-win feedback.
        /// </summary>
        IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            bIsPlaying = true;

            EventHandler<EventArgs> handlerBigWinStart = BigWinStart;
            if (null != handlerBigWinStart)
            {
                handlerBigWinStart(this, EventArgs.Empty);
            }

            AudioManager mgrAudio = AudioManager.Get();
            if (null != mgrAudio)
            {
                mgrAudio.Play(Level2.Sound);
            }

            ShowWinBigNumber(true, nWin);

            Coroutine coReturn = StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            EventHandler<EventArgs> handlerBigWinComplete = BigWinComplete;
            if (null != handlerBigWinComplete)
            {
                handlerBigWinComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the Level 3 big-win feedback (highest ratio that can be triggered).
        /// </summary>
        IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            bIsPlaying = true;

            EventHandler<EventArgs> handlerBigWinStart = BigWinStart;
            if (null != handlerBigWinStart)
            {
                handlerBigWinStart(this, EventArgs.Empty);
            }

            AudioManager mgrAudio = AudioManager.Get();
            if (null != mgrAudio)
            {
                mgrAudio.Play(Level3.Sound);
            }

            ShowWinBigNumber(true, nWin);

            Coroutine coReturn = StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            EventHandler<EventArgs> handlerBigWinComplete = BigWinComplete;
            if (null != handlerBigWinComplete)
            {
                handlerBigWinComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Feedback controller for the Big Win titles.
        /// </summary>
        /// <param name="animationName">String name of animation state for Big Win Title show.</param>
        /// <param name="titleStayTime">Number of seconds for Title to actually show text.</param>

        IEnumerator BigWinTitleController(string animationName, float titleStayTime)
        {
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.Play(animationName);
                // Lets the title animation play for the measured delay before it is stopped.
                yield return new WaitForSeconds(m_BigWinDelay);
                amiBigWinTitle.Stop();
                // Keeps the title showing its text for the level's stay time before hiding it and
                // clearing the number.
                yield return new WaitForSeconds(titleStayTime);
                amiBigWinTitle.gameObject.SetActive(false);
                ShowWinBigNumber(false, 0);
            }
            else
            {
                // Without a title animator the coroutine just ends after one frame.
                yield return 0;
            }
        }


        public override float GetBigWinDelay()
        {
            // Total wait callers should allow for the title: animation length plus the fixed stop
            // delay.
            return m_BigWinDelay + m_BigWinTitleStopDelay;
        }

        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if(UIMoney != null)
            {
                // Reset runs before every update, so a hidden number always starts from its reset
                // state.
                UIMoney.Reset();
                if (isActive)
                {
                    // The count runs over two thirds of the title delay in steps of 0.04 seconds.
                    // A delay of 3 seconds gives (3 - 1) / 0.04 = 50 steps.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - m_BigWinDelay / 3f) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
    }
}
