/*
 * Runs a slot machine's bonus mini-game, in which a ship moves through an ordered array of stage
 * components while an accumulated money amount and multiplier are shown as a running score. Reset
 * clears progress and hides the widget. PlayGame shows it, sets stage locks from
 * CurrentGameStageIndex and schedules OnClickStage, so OnRestore must set restored values before
 * PlayGame runs. OnClickStage leads to OnStartGameStage, which moves the ship forward and starts
 * the current stage. OnResult takes the server's result, stores the new index and totals, then
 * either ends the game with a win or lose popup and hands control back to the machine, or shows a
 * stage-clear popup and schedules the next stage.
 */
namespace EVDALIX.Games.A0
{
    // Packages
    using System.Collections;
    using System.Reflection;
    using EVDALIX;
    using EVDALIX.ELTATEC.SlotMachineA0;
    using EVDALIX.Tools;
    using EVDALIX.UI;
    using UnityEngine;

    /// <summary>
    /// Puts the component under this path in Unity's Add Component menu.
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/A0/A000/BonusGame")]
    public class SlotBonusGame : UIBaseWidget
    {
        #region Attributes
        [SerializeField] protected Animation shipFx; //!< 배 이동 애니메이션
        [SerializeField] protected GameObject finalStage; //!< 마지막 2레벌 클리어시 보여지는 GameObject
        [SerializeField] protected GameObject gameOverWin; //!< 게임 성공시 팝업창
        [SerializeField] protected GameObject gameOverLose; //!< 게임 실패시 팝업창
        [SerializeField] protected SlotBonusGameStage[] gameStages; //!< 게임 레벨 클래스
        [SerializeField] protected GameObject rewardContainer; //!< 레벨 클리어시 나타나는 팝업창
        [SerializeField] protected UILabel[] rewardLabel; //!< 레벨 클리어시 나타나는 팝업창 내의 라벨
        [SerializeField] protected UILabel scoreCalculatorLabel; //!< 레벨 결과를 보여줌
        [SerializeField] protected UIMoneySpriteText scoreResult;
        [SerializeField] protected UIMoneySpriteText finalResult;
        [SerializeField] protected UIMoneySpriteText finalSeedMoney;
        /// <summary>
        /// {0} receives the formatted accumulated money and {1} the multiplier as a decimal; the
        /// bracketed hex tags colour the x and = signs in the label.
        /// </summary>
        [SerializeField] protected string scoreFormat = "{0}  [C0A984]x[-]  {1}  [C0A984]=[-]";

        /// <summary>
        /// Indexes both gameStages and the ship clip names; a value equal to
        /// Logic.BonusGameStageCount means the last stage has been cleared.
        /// </summary>
        protected int currentGameStageIndex; //!< 현재 게임 스테이지 인덱스

        protected long accumulatedMoney; //!< 획득치 금액

        /// <summary>
        /// Held in hundredths, so 250 stands for x2.5 in every calculation below.
        /// </summary>
        protected int accumulatedMultiple; //!< 획득치 배율

        protected long finalRewardMoney; //!< 최종 보상 금액

        /// <summary>
        /// The item from the latest result; its Type selects the clear popup and its Reward is in
        /// hundredths.
        /// </summary>
        protected SlotMachineA0_BonusItem currentItem = new SlotMachineA0_BonusItem();

        #endregion
        
        #region MonoBehaviour
        /// <summary>
        /// Each check only reports through Error; execution continues with the missing reference.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (shipFx == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Ship Fx] must not be empty");
            }

            if (gameStages == null || gameStages.Length <= 0)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Game Stages] must not be empty");
            }
            
            if (gameOverWin == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Game Over Win] must not be empty");
            }

            if (gameOverLose == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Game Over Lose] must not be empty");
            }

            if (finalStage == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Final Stage] must not be empty");
            }

            if (scoreCalculatorLabel == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Score Calculator Label] must not be empty");
            }

            if (scoreResult == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Score Result] must not be empty");
            }

            if (finalResult == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Final Result] must not be empty");
            }

            if (finalSeedMoney == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Final Seed Money] must not be empty");
            }

            if (rewardLabel == null || rewardLabel.Length <= 0)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Result Label] must not be empty");
            }
        }

        #endregion

        #region Get/Set
        /// <summary>
        /// Gets the logic.
        /// </summary>
        /// <value>The logic.</value>
        protected SlotLogic Logic
        {
            get { return SlotLogic.Instance; }
        }

        protected SlotMachine Machine
        {
            get { return GameMain.Instance as SlotMachine; }
        }

        /// <summary>
        /// 서버와 패킷을 주고 받는 모듈
        /// </summary>
        /// <value>The server.</value>
        protected SlotGRC Server
        {
            get { return SlotGRC.Instance; }
        }

        public long AccumulatedMoney //!< 획득치 금액
        {
            get { return accumulatedMoney; }
            set { accumulatedMoney = value; }
        }

        public int AccumulatedMultiple //!< 획득치 배율
        {
            get { return accumulatedMultiple; }
            set { accumulatedMultiple = value; }
        }

        public long FinalRewardMoney //!< 최종 보상 금액
        {
            get { return finalRewardMoney; }
            set { finalRewardMoney = value; }
        }
        
        public SlotMachineA0_BonusItem CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        /// <summary>
        /// 현재 게임 스테이지 인덱스
        /// </summary>
        /// <value>The current game stage index.</value>
        public int CurrentGameStageIndex
        {
            get { return currentGameStageIndex; }
            set { currentGameStageIndex = value; }
        }

        public SlotBonusGameStage CurrentGameStage
        {
            get
            {
                // Returns null once the index passes the array end. The Update shortcut checks for
                // null, while other callers dereference it directly and rely on the index being in
                // range.
                return (gameStages.Length > CurrentGameStageIndex) ? gameStages[CurrentGameStageIndex] : null;
            }
        }

        public bool IsFinalStage
        {
            // With a stage count of 3 this is true at index 2.
            get { return CurrentGameStageIndex == Logic.BonusGameStageCount - 1; }
        }

        public bool IsClearLastStage
        {
            // With a stage count of 3 this is true at index 3 or above, which OnResult sets from
            // the server after the last stage is cleared.
            get { return CurrentGameStageIndex >= Logic.BonusGameStageCount; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns to stage 0 and hides the whole widget; FinalRewardMoney and CurrentItem keep
        /// their values.
        /// </summary>
        public void Reset()
        {
            // 보너스 레벨 클리어 정보 초기화
            CurrentGameStageIndex = 0;

            // 획득치 금액 초기화
            AccumulatedMoney = 0;

            // 획득치 배율 초기화
            AccumulatedMultiple = 0;

            // 점수계산 초기화
            scoreResult.Reset();
            finalResult.Reset();
            finalSeedMoney.Reset();

            // 1 ~ List.Count 레벨 표시
            for (int i = 0; i < gameStages.Length; ++i)
            {
                gameStages[i].Reset();
            }

            // 스페셜 레벨 숨기기
            CommonTools.SetActive(finalStage, false);

            // 레벨 성공시 처리 숨기기
            CommonTools.SetActive(gameOverWin, false);

            // 레벨 실패시 처리 숨기기
            CommonTools.SetActive(gameOverLose, false);

            CommonTools.SetActive(rewardContainer, false);

            CommonTools.SetActive(gameObject, false);
        }

        public void PlayGame()
        {
            CommonTools.SetActive(gameObject, true);

            // 기존 진행정도 만큼 비활성화 처리
            for (int i = 0; i < CurrentGameStageIndex; ++i)
            {
                // Stages before the current index are already passed and shown unlocked; the next
                // loop locks the current stage and every later one.
                float delayed = gameStages[i].UnlockStage();
            }

            // 아직 진행하지 않은 스테이지는 입장 못하도록 처리
            for (int i = CurrentGameStageIndex; i < gameStages.Length; ++i)
            {
                float delayed = gameStages[i].LockStage();
            }

            // Raises accumulated money to at least the total bet: a bet of 1000 with 0 accumulated
            // gives 1000, while a larger restored value is kept.
            AccumulatedMoney = (Machine.TotalBetMoney > AccumulatedMoney) ? Machine.TotalBetMoney : AccumulatedMoney;
            // The multiplier likewise becomes at least the logic's bonus value, truncated to int.
            AccumulatedMultiple = Mathf.Max(AccumulatedMultiple, (int)Logic.RewardBonusGame());

            // Plays the current index's ship clip in reverse, the opposite of the forward move in
            // OnStartGameStage.
            MovingShip(-1f);

            UpdateResultScore();

            // Lets the current stage react to input; the Space shortcut in Update also checks this
            // flag.
            CurrentGameStage.EnableStage = true;

            Machine.PlayBGM(SlotMachineA0State.SMA0S_BonusGameStart);

            // The final stage starts at once; other stages wait up to 5 seconds for a click and
            // then start themselves.
            Invoke("OnClickStage", (IsFinalStage) ? 0f : 5f);
        }

        public void OnClickStage()
        {
            // Cancels the pending timer so that a manual click and the timer cannot both start the
            // same stage.
            CancelInvoke("OnClickStage");

            // StartCoroutine cannot run on an inactive object, so a call made after the widget was
            // hidden does nothing.
            if (gameObject.activeInHierarchy)
            {
                Coroutine coroutine = StartCoroutine(OnStartGameStage());
            }
        }

        public IEnumerator OnStartGameStage()
        {
            MovingShip(1f);

            AudioSource audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.BonusGameMoveSound);

            // Turned off so that further clicks or Space presses cannot start the stage a second
            // time.
            CurrentGameStage.EnableStage = false;

            // On the final stage the special panel is shown and its animation waited out before
            // the final reward is shown as seed money.
            if (IsFinalStage)
            {
                CommonTools.SetActive(finalStage, true);
                if (finalStage.GetComponent<Animation>() != null)
                {
                    finalStage.GetComponent<Animation>().Play();
                    yield return new WaitForSeconds(finalStage.GetComponent<Animation>().clip.length);

                    finalSeedMoney.Money = FinalRewardMoney;
                }
            }            

            // UnlockStage returns how long its effect lasts; the stage's game starts only after
            // that delay.
            float delayed = CurrentGameStage.UnlockStage();
            yield return new WaitForSeconds(delayed);

            CurrentGameStage.StartGame();
        }

        /// <summary>
        /// Builds the clip name from the index with two digits, e.g. index 3 gives
        /// "BONUSGAME.ShipMove.03"; direction becomes the playback speed, 1 for forward and -1 for
        /// reverse.
        /// </summary>
        protected void MovingShip(float direction)
        {
            string name = "BONUSGAME.ShipMove." + CurrentGameStageIndex.ToString("00");
            shipFx[name].speed = direction;
            shipFx.Play(name);
        }

        /// <summary>
        /// Only stores state and swaps the spin UI and reels for this widget; no stage is started
        /// until PlayGame runs.
        /// </summary>
        public void OnRestore(int stage, long accMoney, int accMultiple, long finalRewardMoney)
        {
            CommonTools.SetActive(gameObject, true);
            CommonTools.SetActive(Machine.UISpin, false);
            CommonTools.SetActive(Machine.ReelPlayer, false);

            CurrentGameStageIndex = stage;
            AccumulatedMoney = accMoney;
            AccumulatedMultiple = accMultiple;
            FinalRewardMoney = finalRewardMoney;
        }

        /// <summary>
        /// Waits for the old stage's own result display first, because CurrentGameStage follows the
        /// index, which changes to the server's stage value right after.
        /// </summary>
        public IEnumerator OnResult(int index, System.Collections.Generic.List<SlotMachineA0_BonusItem> resultItems, int stage, long accMoney, int accMultiple, long finalMoney)
        {
            yield return StartCoroutine(CurrentGameStage.OnResult(index, resultItems));
            CurrentGameStageIndex = stage;
            AccumulatedMoney = accMoney;
            AccumulatedMultiple = accMultiple;
            FinalRewardMoney = finalMoney;
            CurrentItem = resultItems[index];

            // Only the result state ends the game: an index past the last stage means a win, any
            // other index a loss.
            if (Machine.State == SlotMachineA0State.SMA0S_BonusGameResult)
            {
                if (IsClearLastStage)
                {
                    yield return StartCoroutine(OnGameOverWin());
                }
                else
                {
                    yield return StartCoroutine(OnGameOverLose());
                }

                // Runs after the end popup has finished so the machine's result follows the
                // animation.
                Machine.OnResult(SlotMachine.PlayMode.Playing);
            }
            else
            {
                // Started without waiting, so OnResult returns while the clear popup is still
                // running.
                Coroutine coroutine = StartCoroutine(OnStageClear());
            }
        }

        public IEnumerator OnStageClear()
        {
            CurrentGameStage.EnableStage = true;

            if (IsFinalStage)
            {
                // The final stage goes straight to its start with no reward popup.
                OnClickStage();
            }
            else
            {
                // Uses the popup animation's clip length, or 3 seconds when it has no animation or
                // clip.
                float delayed = (rewardContainer.GetComponent<Animation>() != null && rewardContainer.GetComponent<Animation>().clip != null) ? rewardContainer.GetComponent<Animation>().clip.length : 3.0f;

                // Scheduled with the same delay used to hide the popup, so the next stage starts
                // as the popup closes.
                Invoke("OnClickStage", delayed);

                UpdateResultScore();

                switch (CurrentItem.Type)
                {
                    case (int)(SlotMachineB0BonusGameRewardItemTypes.eTYPE_REWARD):
                        {
                            CommonTools.SetActive(rewardContainer, true);

                            foreach (UILabel uiLabel in rewardLabel)
                            {
                                // A bet of 1000 with Reward 150 shows "+" and the formatted 1500.
                                uiLabel.text = "+" + CommonTools.MoneyFormat(((long)((Machine.TotalBetMoney) * (CurrentItem.Reward / 100f))));
                            }

                            break;
                        }
                    case (int)(SlotMachineB0BonusGameRewardItemTypes.eTYPE_MULTIPLE):
                        {
                            CommonTools.SetActive(rewardContainer, true);

                            foreach (UILabel uiLabel in rewardLabel)
                            {
                                // Reward 200 shows "X2".
                                uiLabel.text = "X" + (CurrentItem.Reward / 100f);
                            }

                            break;
                        }
                }

                yield return new WaitForSeconds(delayed);
                rewardContainer.SetActive(false);
            }
        }

        public IEnumerator OnGameOverWin()
        {
            CommonTools.SetActive(finalStage, false);
            CommonTools.SetActive(gameOverWin, true);

            // 정지
            Machine.PlayBGM(SlotMachineA0State.SMA0S_Reset);

            // 소리 출력
            AudioSource audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.BonusGameWinSound);

            if (gameOverWin.GetComponent<Animation>() != null)
            {
                Assert(CurrentItem.Type == (int)SlotMachineB0BonusGameRewardItemTypes.eTYPE_MULTIPLE);

                // 애니매이션 출력
                finalResult.Money = (long)(FinalRewardMoney * (CurrentItem.Reward / 100f));
                gameOverWin.GetComponent<Animation>().Play();

                // 대기
                yield return new WaitForSeconds(gameOverWin.GetComponent<Animation>().clip.length);
            }

        }

        public IEnumerator OnGameOverLose()
        {
            CommonTools.SetActive(finalStage, false);
            CommonTools.SetActive(gameOverLose, true);

            // 정지
            Machine.PlayBGM(SlotMachineA0State.SMA0S_Reset);

            // 소리 출력
            AudioSource audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.BonusGameLoseSound);

            if (gameOverLose.GetComponent<Animation>() != null)
            {
                // 애니매이션 출력
                gameOverLose.GetComponent<Animation>().Play();

                // 대기
                yield return new WaitForSeconds(gameOverLose.GetComponent<Animation>().clip.length / 2f);
            }

        }

        #endregion

        #region Legacy
        /// <summary>
        /// Pays only in the result state; with 1000 money and multiplier 250 the base is 2500, and
        /// after clearing every stage the final reward times the item's Reward over 100 is added.
        /// The products are computed in float and truncated by the cast.
        /// </summary>
        public long Reward()
        {
            long retVal = 0;

            // 득점 처리
            if (Machine.State == SlotMachineA0State.SMA0S_BonusGameResult)
            {
                if (CurrentGameStageIndex == Logic.BonusGameStageCount)
                {
                    // 최종 스테이지를 클리어한 경우, 획득치 금액 * 획득치 배율
                    retVal += (long)(AccumulatedMoney * (AccumulatedMultiple / 100.0f));
                    // 최종 보상 금액 * 보상 배율
                    retVal += (long)(finalRewardMoney * (CurrentItem.Reward / 100.0f));
                }
                else
                {
                    retVal += (long)(AccumulatedMoney * (AccumulatedMultiple / 100.0f));
                }
            }

            return retVal;
        }
        #endregion

        /// <summary>
        /// Recomputes money times multiplier and updates both labels only when the shown result
        /// differs; 1000 and 250 fill the format with 1000 and 2.5 and show 2500.
        /// </summary>
        protected void UpdateResultScore()
        {
            long money = (long)(AccumulatedMoney * (AccumulatedMultiple / 100.0f));

            if (scoreResult.Money != money)
            {
                scoreCalculatorLabel.text = string.Format(scoreFormat,
                    CommonTools.MoneyFormat(AccumulatedMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false, true, true),
                    (AccumulatedMultiple / 100.0f));
                scoreResult.Money = money;
            }
        }

        #region Debug
        /// <summary>
        /// Space starts the current stage when it is enabled, the same as a click.
        /// </summary>
        protected void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                SlotBonusGameStage cur = CurrentGameStage;

                if (cur != null)
                {
                    if (cur.EnableStage)
                    {
                        OnClickStage();
                    }
                }
            }
        }
        #endregion
    }
}
