/*
 * Wraps the bonus reel player in a panel that stays hidden until PlayGame shows it. PlayGame
 * either runs the start animation with random symbols or resumes straight into play with the
 * stored result. PlaySpinCollectSymbols spins the reel player again and again, waiting each time
 * for OnStopReel, then plays the collect intro effect. It stops once the reel player is no longer
 * active. EndGame plays the end clip, then resets and hides the panel.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
    [AddComponentMenu("EVDALIX/SLOTS/C0/C000/Bonus Game")]
    public class SlotBonusGame : UIBaseWidget
    {
        [SerializeField]
        protected SlotBonusReelPlayer bonusReelPlayer;

        protected bool spinCollectSymbol;

        /// <summary>
        /// PlayGame sets this before activating the object. When that activation runs Awake for the
        /// first time, the panel therefore stays visible instead of being hidden.
        /// </summary>
        private bool playGame;

        protected override void Awake()
        {
            base.Awake();

            if(!playGame)
                gameObject.SetActive(false);
        }

        protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
        protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
        protected SlotGRC Server { get { return UIBaseLayout<SlotGRC>.Instance; } }

        /*
         * Instance
         */

        public SlotBonusReelPlayer BonusReelPlayer { get { return bonusReelPlayer; } }

        public void Reset()
        {
            BonusReelPlayer.Reset();
        }

        public void PlayGame(bool start)
        {
            playGame = true;
            gameObject.SetActive(true);
            // A fresh start plays Start and then queues Play, showing random symbols. A resume
            // jumps straight to Play and shows the result.
            if (start)
            {
                GetComponent<Animation>().Play("BonusGame.Start");
                GetComponent<Animation>().PlayQueued("BonusGame.Play");
                BonusReelPlayer.UpdateRandom();
            }
            else
            {
                GetComponent<Animation>().Play("BonusGame.Play");
                BonusReelPlayer.UpdateResult();
            }
        }

        //게임 종료 종료 후에는 리셋을 하고 비활성화 한다.
        public IEnumerator EndGame()
        {
            GetComponent<Animation>().Play("BonusGame.End");
            // Reset and hide happen only after the End clip's full length has passed.
            yield return new WaitForSeconds(GetComponent<Animation>()["BonusGame.End"].clip.length);

            Reset();
            gameObject.SetActive(false);
            playGame = false;
        }

        //누적 심볼 계산
        public IEnumerator PlaySpinCollectSymbols()
        {
            // Each pass waits frame by frame until OnStopReel clears spinCollectSymbol. Without
            // that call the coroutine never moves on.
            while (CommonTools.GetActive(BonusReelPlayer))
            {
                BonusReelPlayer.PlaySpin(Machine.CollectSymbolSpinDelay);
                spinCollectSymbol = true;

                while (spinCollectSymbol)
                    yield return null;

                yield return StartCoroutine(BonusReelPlayer.CollectSymbolIntroEffect());
            }
        }

        //멈추면 false 로 변경
        public void OnStopReel()
        {
            spinCollectSymbol = false;
        }

        //메인 루프용
        public IEnumerator OnStopMainReel(int reelIndex)
        {
            yield return StartCoroutine(BonusReelPlayer.OnStopMainReel(reelIndex));
        }

        //결과값
        public IEnumerator OnResult()
        {
            // CollectSymbolMade runs to completion before ResetSymbolMade clears its state.
            yield return StartCoroutine(BonusReelPlayer.CollectSymbolMade());

            BonusReelPlayer.ResetSymbolMade();
        }
    }
}
