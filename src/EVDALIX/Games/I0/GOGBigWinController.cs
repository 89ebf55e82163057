/*
 * Picks a big-win tier from the win-to-bet ratio and plays that tier as coroutines: a start event,
 * a sound, the win amount, a title animation and a coin shower, then a completion event.
 * StartBigWin picks the tier and starts one BigWinLevel coroutine. That coroutine starts the title
 * alongside itself and waits on the coin shower before it signals completion. m_BigWinDelay, read
 * from the title animator's current state, sets the title timing, the number display and
 * GetBigWinDelay. StopBigWin cancels every coroutine on this component and hides all pieces; Awake
 * calls it so everything starts hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Genesis.Presentation.Wincycle.BigWin;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
    public class GOGBigWinController : BigWinController
    {
        /// <summary>
        /// Title animator. Its layer 0 state length, doubled, sets m_BigWinDelay, and its object is
        /// active only while a big win plays.
        /// </summary>
        [SerializeField]
        Animator amiBigWinTitle = null;
        [SerializeField]
        private UIMoneySpriteText UIMoney;
        /// <summary>
        /// Optional. Without it the coin shower is only a timed wait, and the presentation camera
        /// and texture stay off.
        /// </summary>
        [SerializeField]
        private ParticleSystem CoinEmitter;
        [SerializeField]
        private Camera camPresentation;
        [SerializeField]
        private UITexture texPresentation;

        /// <summary>
        /// Returns true when the ratio meets at least one threshold. The level is the count of
        /// BigWinRatios entries met, minus one, whatever their order. With ratios 10, 25, 50 and
        /// 100, a win of 300 on a bet of 10 gives ratio 30, which meets two entries, so the level
        /// is 1.
        /// </summary>
        public override bool StartBigWin(long nWin, long nTotalBet)
        {
            // Casting the bet to float keeps the fraction, so a win of 15 on a bet of 10 gives 1.5
            // rather than 1.
            float ratio = (nWin / (float)nTotalBet);
            int level = -1;
            for (int index = 0; index < BigWinRatios.Count; index++)
            {
                if (ratio >= BigWinRatios[index])
                {
                    level++;
                }
            }

            if (level >= 0)
            {
                if (amiBigWinTitle != null)
                {
                    amiBigWinTitle.gameObject.SetActive(true);
                    // The delay is read again on each start, after the title is activated, so the
                    // tier coroutine below uses the current state; a 1.5 second state gives 3
                    // seconds.
                    m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
                }
            }

            // Level -1 starts nothing and the method returns false.
            switch (level)
            {
                case 0: StartCoroutine(BigWinLevel0(nWin, nTotalBet)); break;
                case 1: StartCoroutine(BigWinLevel1(nWin, nTotalBet)); break;
                case 2: StartCoroutine(BigWinLevel2(nWin, nTotalBet)); break;
                case 3: StartCoroutine(BigWinLevel3(nWin, nTotalBet)); break;
                default: break;
            }

            return (level >= 0);
        }

        /// <summary>
        /// Sets the stop delay to 2 seconds and reads a first m_BigWinDelay before StopBigWin
        /// deactivates the title object.
        /// </summary>
        void Awake()
        {
            m_BigWinTitleStopDelay = 2.0f;
            if (amiBigWinTitle != null)
            {
                amiBigWinTitle.StopPlayback();
                m_BigWinDelay = amiBigWinTitle.GetCurrentAnimatorStateInfo(0).length * 2.0f;
            }

            if (CoinEmitter != null)
                CoinEmitter.Stop();
            StopBigWin();
        }

        public override void StopBigWin()
        {
            // Stops every coroutine started on this component, including the tier, title and coin
            // shower ones, so none of them can turn a piece back on after it is hidden below.
            StopAllCoroutines();
            if (CoinEmitter != null)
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

        /// <summary>
        /// Without an emitter it only waits fSeconds. With one, it runs fSeconds of emission plus
        /// one more second, then turns the camera and texture off: 3 seconds in all for level 0.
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
                // The extra second keeps the camera and texture on after emission stops, while
                // particles already emitted finish.
                yield return new WaitForSeconds(1f);

                if (camPresentation != null)
                    camPresentation.enabled = false;

                if (texPresentation != null)
                    texPresentation.enabled = false;
            }
        }

        /// <summary>
        /// Per-tier constants in classes that hold only consts. Level1 and Level2 share an
        /// animation, and Level2 and Level3 share a sound.
        /// </summary>
        abstract class Level0
        {
            public const float CoinShowerTime               = 2f;
            public const string AnimationName               = "BigWin";
            public const float TitleStayTime                = 0.5f;
            public const string Sound                       = "Win.BigWin";
        }

        abstract class Level1
        {
            public const float CoinShowerTime               = 4f;
            public const string AnimationName               = "ExtremeBigWin";
            public const float TitleStayTime                = 2f;
            public const string Sound                       = "Win.ExtremeBigWin";
        }

        abstract class Level2
        {
            public const float CoinShowerTime               = 5f;
            public const string AnimationName               = "ExtremeBigWin";
            public const float TitleStayTime                = 2f;
            public const string Sound                       = "Win.UltraBigWin";
        }

        abstract class Level3
        {
            public const float CoinShowerTime               = 6f;
            public const string AnimationName               = "UltraExtremeBigWin";
            public const float TitleStayTime                = 2f;
            public const string Sound                       = "Win.UltraBigWin";
        }

        /// <summary>
        /// Each tier runs the same order: raise BigWinStart, play the sound, show the amount, start
        /// the title without waiting, wait for the coin shower, raise BigWinComplete. Completion
        /// follows the coin shower, and the title may still be running then.
        /// </summary>
        IEnumerator BigWinLevel0(long nWin, long nTotalBet)
        {
            // Copying the event to a local before the null check keeps a handler removed between
            // the check and the call from causing a null invocation.
            EventHandler<EventArgs> onBigWinStart = BigWinStart;
            if (onBigWinStart != null)
            {
                onBigWinStart(this, EventArgs.Empty);
            }

            Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level0.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level0.AnimationName, Level0.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level0.CoinShowerTime));

            EventHandler<EventArgs> onBigWinComplete = BigWinComplete;
            if (onBigWinComplete != null)
            {
                onBigWinComplete(this, EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel1(long nWin, long nTotalBet)
        {
            EventHandler<EventArgs> onBigWinStart = BigWinStart;
            if (onBigWinStart != null)
            {
                onBigWinStart(this, EventArgs.Empty);
            }

            Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level1.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level1.AnimationName, Level1.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level1.CoinShowerTime));

            EventHandler<EventArgs> onBigWinComplete = BigWinComplete;
            if (onBigWinComplete != null)
            {
                onBigWinComplete(this, EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel2(long nWin, long nTotalBet)
        {
            EventHandler<EventArgs> onBigWinStart = BigWinStart;
            if (onBigWinStart != null)
            {
                onBigWinStart(this, EventArgs.Empty);
            }

            Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level2.Sound);
            }
            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level2.AnimationName, Level2.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level2.CoinShowerTime));

            EventHandler<EventArgs> onBigWinComplete = BigWinComplete;
            if (onBigWinComplete != null)
            {
                onBigWinComplete(this, EventArgs.Empty);
            }
        }

        IEnumerator BigWinLevel3(long nWin, long nTotalBet)
        {
            EventHandler<EventArgs> onBigWinStart = BigWinStart;
            if (onBigWinStart != null)
            {
                onBigWinStart(this, EventArgs.Empty);
            }

            Genesis.Audio.AudioManager audioManager = Genesis.Audio.AudioManager.Get();
            if (null != audioManager)
            {
                audioManager.Play(Level3.Sound);
            }

            ShowWinBigNumber(true, nWin);
            StartCoroutine(BigWinTitleController(Level3.AnimationName, Level3.TitleStayTime));
            yield return StartCoroutine(RunCoinShower(Level3.CoinShowerTime));

            EventHandler<EventArgs> onBigWinComplete = BigWinComplete;
            if (onBigWinComplete != null)
            {
                onBigWinComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plays the named state, waits m_BigWinDelay, stops the animator, holds for titleStayTime,
        /// then hides the title and resets the number. With a 3 second delay and level 0's 0.5
        /// second stay, the number clears 3.5 seconds in. Without a title it waits one frame and
        /// leaves the number shown.
        /// </summary>
        IEnumerator BigWinTitleController(string animationName, float titleStayTime)
        {
            if (amiBigWinTitle != null)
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
        /// Returns the title delay plus the 2 second stop delay set in Awake, for example 3 + 2 = 5
        /// seconds.
        /// </summary>
        public override float GetBigWinDelay()
        {
            return (m_BigWinDelay + m_BigWinTitleStopDelay);
        }

        protected override void ShowWinBigNumber(bool isActive, long money)
        {
            if (UIMoney != null)
            {
                UIMoney.Reset();

                if (isActive)
                {
                    // Two thirds of m_BigWinDelay split into 0.04 second steps and truncated to
                    // int; a 3 second delay gives (3 - 1) / 0.04 = 50.
                    UIMoney.UpdateCount = (int)((m_BigWinDelay - (m_BigWinDelay / 3)) / 0.04f);
                    UIMoney.Money = money;
                }
            }
        }
    }
}
