/*
 * Displays a stepped quest as a row of slots, with the current-step panel, the final slot and a
 * countdown. Steps that carry a BonusRewardValue get an extra bonus slot placed right after them.
 * On enable it binds to QuestInfo's quest data and lays out each slot as cleared, current or
 * disabled. Claiming a reward disables the buttons and sends a request, and the quest data calls
 * OnGetReward back. Slot animations then chain through ActionMoveNextStep into OnMoveNextStep,
 * which advances over the slots and ends on the final slot. Update polls the remaining time every
 * frame and closes the popup when it runs out.
 */
using EVDALIX.DataPool;
using EVDALIX.Games;
using EVDALIX.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupQuest : PopupBaseLayout<PopupQuest>
    {
        /// <summary>
        /// These are the display states passed to step slots and to the final slot.
        /// </summary>
        public enum State
        {
            Disable, Show, Idle, Reward, Clear
        }

        /// <summary>
        /// Holds regular step slots and bonus slots in display order, so slot positions do not
        /// equal step indexes.
        /// </summary>
        [SerializeField, Header("[Class-independent Values]"), Space(5f)]
        PopupQuestStep[] popupQuestSteps;
        [SerializeField] PopupQuestFinal popupQuestFinal;
        [SerializeField] PopupQuestStepInfo currentStepInfo;
        [SerializeField] PopupQuestExtraReward middleReward;
        [SerializeField] PopupQuestExtraReward finalReward;
        [SerializeField] UILabel leftTime;
        [SerializeField] UIButtonMessage[] buttons;
        [SerializeField] GameObject lineLights;
        [SerializeField] Animation lineLight;

        QuestData questData;
        /// <summary>
        /// This is a position in popupQuestSteps, not a QuestStepData.Index. Bonus slots take
        /// positions too, and a value equal to popupQuestSteps.Length means the final slot is
        /// reached.
        /// </summary>
        int currentPopupQuestStepIndex;
        TimeSpan LeftTime { get; set; }

        public static PopupQuest Create()
        {
            // When the session is offline, null is returned and no popup is made.
            if (!SingletonNetwork<SessionConnection>.Instance.CheckOnlineMode()) { return null; }

            QuestInfo.Instance.AutoPopup = false;
            PopupQuest popup = OnCreate("POPUP.Quest");
            popup.Initialize();

            return popup;
        }

        void Initialize()
        {

        }

        void SetupUI()
        {
            #region [예외처리]
            if (questData == null) { return; }
            #endregion

            // A step below maxIndex is shown cleared, a step equal to it is current, and a step
            // above it is disabled. For example, with CurrentStepIndex 3 and status Finish,
            // maxIndex becomes 4, so step 3 also shows as cleared.
            int maxIndex = questData.CurrentStepIndex;
            if (questData.Status == QuestStatus.Finish) { maxIndex = questData.CurrentStepIndex + 1; }

            long bonusReward = 0l;
            int i = 0;
            foreach (KeyValuePair<int, QuestStepData> steps in questData.GetSteps())
            {
                QuestStepData stepData = steps.Value;

                PopupQuestStep step = popupQuestSteps[i];
                #region 퀘스트 상태 분류
                if (stepData.Index == maxIndex)
                {
                    step.SetupUI(State.Idle, "Quest" + stepData.Index, false, GetSlotIcon(stepData.SlotType));
                    step.SetupUIReward(stepData.RewardValue);

                    // This records the slot position i, so later advancing also counts bonus
                    // slots.
                    currentPopupQuestStepIndex = i;
                    SetupCurrentStepInfoUI();
                }
                else if (stepData.Index < maxIndex)
                {
                    step.SetupUI(State.Clear, "Quest" + stepData.Index, false, GetSlotIcon(stepData.SlotType));
                }
                else
                {
                    step.SetupUI(State.Disable, "Quest" + stepData.Index, false, GetSlotIcon(stepData.SlotType));
                }
                #endregion

                #region 연결되는 보리 보너스
                i++;
                // When the slots run out, the last step's bonus has no slot of its own and is
                // passed to the final slot through bonusReward.
                if (i >= popupQuestSteps.Length)
                {
                    if (stepData.BonusRewardValue > 0l) { bonusReward = stepData.BonusRewardValue; }

                    break;
                }

                // The bonus takes the next slot after its step. For example, step A with a bonus
                // followed by step B fills slots 0, 1 and 2, with the bonus in slot 1.
                if (stepData.BonusRewardValue > 0l) // 연결되는 보리 보너스
                {
                    step = popupQuestSteps[i];
                    // A bonus shows cleared only when its step is already passed; the current
                    // step's bonus stays disabled.
                    if (stepData.Index < maxIndex)
                    {
                        step.SetupUI(State.Clear, string.Empty, true, null);
                        step.SetupUIReward(stepData.BonusRewardValue);
                    }
                    else
                    {
                        step.SetupUI(State.Disable, string.Empty, true, null);
                        step.SetupUIReward(stepData.BonusRewardValue);
                    }

                    i++;
                    if (i >= popupQuestSteps.Length) { break; }
                }
                #endregion
            }

            if (questData.Status == QuestStatus.Finish)
            {
                popupQuestFinal.SetupUI(State.Clear, bonusReward);
                SetupCurrentStepInfoUI();

                currentStepInfo.DisableReward();

                CommonTools.SetActive(lineLights, false);
            }
            else
            {
                popupQuestFinal.SetupUI(State.Disable, bonusReward);

                CommonTools.SetActive(lineLights, true);
                // The clip suffix is the number of slots left, as two digits. For example, 10
                // slots with the current one at 3 plays "POPUP.Quest.Linelight.07".
                lineLight.Play("POPUP.Quest.Linelight." + (popupQuestSteps.Length - currentPopupQuestStepIndex).ToString("00"));
            }

            // Both extra reward popups start hidden and appear only through ShowMiddleReward or
            // ShowFinalReward.
            CommonTools.SetActive(middleReward, false);
            CommonTools.SetActive(finalReward, false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            questData = QuestInfo.Instance.QuestDatas;
            // The callback is set only while enabled, and OnDisable sets it back to null.
            questData.ActionGetReward = OnGetReward;

            SetupUI();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            questData.ActionGetReward = null;
            // The promotion callback is invoked once with null and then cleared, so it runs at
            // most once.
            if (QuestInfo.Instance.ActionPromotionInfo != null) { QuestInfo.Instance.ActionPromotionInfo(null); QuestInfo.Instance.ActionPromotionInfo = null; }
        }

        #region [다이나믹 리소스 사용]
        Sprite GetSlotIcon(string name)
        {
            // Loads from a Resources folder by slot type. The as-cast yields null when the asset
            // is missing or is not a Sprite.
            Sprite sprite = Resources.Load("POPUP.Quest/" + name, typeof(Sprite)) as Sprite;

            return sprite;
        }
        #endregion

        #region 팝업 출력
        void ShowMiddleReward()
        {
            this.middleReward.ActionMoveNextStep = OnGetReward;
            this.middleReward.Show(questData.ResponseBonusReward);
        }

        void ShowFinalReward()
        {
            this.finalReward.ActionMoveNextStep = OnGetFinalReward;
            this.finalReward.Show(questData.ResponseBonusReward);
        }

        void ShowLink(string url)
        {
            // 메인화면으로 이동
            if (url.CompareTo("0ALL") == 0)
            {
                Close();
            }
            else
            {
                ShowSlotLink(url);
            }
        }

        static void ShowSlotLink(string url)
        {
            // An empty url does nothing; otherwise the machine string is turned into both
            // arguments for StartGame.
            if (string.IsNullOrEmpty(url)) { return; }

            bool result = SingletonNetwork<SessionGame>.Instance.StartGame(GameTools.MachineToGSSN(url), GameTools.MachineToCategory(url));
        }
        #endregion

        #region [퀘스트 처리]
        void GetReward()
        {
            // Buttons stay disabled until SetupCurrentStepInfoUI or OnGetFinalReward enables them
            // again, so repeat taps cannot send more requests while one is pending.
            DisableOnClickButtons();
            QuestInfo.Instance.RequestQuestApply();
        }

        void GetMiddleReward()
        {
            ShowMiddleReward();
        }

        void GetFinalReward()
        {
            ShowFinalReward();
        }

        // 리워드 획득 성공
        public void OnGetReward()
        {
            // The step info panel is hidden only when another slot follows.
            if (currentPopupQuestStepIndex + 1 < popupQuestSteps.Length)
            {
                this.currentStepInfo.HideAnimation();
            }

            #region 예외처리
            PopupQuestStep currentStep = this.popupQuestSteps[currentPopupQuestStepIndex];
            if (currentStep == null) { return; }
            #endregion

            // The server's response reward is shown on the current slot, and the slot calls
            // OnMoveNextStep when its animation ends.
            currentStep.SetupUIReward(this.questData.ResponseReward);
            currentStep.OnGetReward();
            currentStep.ActionMoveNextStep = OnMoveNextStep;
        }

        public void OnGetFinalReward()
        {
            popupQuestFinal.OnClear();

            EnableOnClickButtons();
        }

        // 리워드 연출 끝나고 다음 스텝으로
        public void OnMoveNextStep()
        {
            // Stops advancing once past the final slot.
            if (currentPopupQuestStepIndex >= popupQuestSteps.Length) { return; }

            currentPopupQuestStepIndex++;
            // Reaching Length means every slot is passed, so the final slot is shown and its
            // reward goes through GetFinalReward.
            if (currentPopupQuestStepIndex == popupQuestSteps.Length)
            {
                CommonTools.SetActive(lineLights, false);
                popupQuestFinal.OnShow();
                popupQuestFinal.ActionShowRewardPopup = GetFinalReward;

                currentStepInfo.DisableReward();
            }
            else
            {
                lineLight.Play("POPUP.Quest.Linelight." + (popupQuestSteps.Length - currentPopupQuestStepIndex).ToString("00"));

                PopupQuestStep currentStep = this.popupQuestSteps[currentPopupQuestStepIndex];
                // On a bonus slot the reward runs through GetMiddleReward. The middle popup then
                // calls OnGetReward, which rewards this slot and moves on.
                if (currentStep.ExtraReward == true)
                {
                    currentStep.OnShow();
                    currentStep.ActionShowRewardPopup = GetMiddleReward;
                    currentStep.ActionMoveNextStep = OnMoveNextStep;
                    currentStepInfo.actionShowLink = ShowLink;
                }
                else
                {
                    currentStep.OnShow();
                    currentStep.ActionShowStepInfo = SetupCurrentStepInfoUI;
                }

                // The reward shown comes from the quest's current step; when there is none, the
                // slot keeps its earlier value.
                QuestStepData stepData = this.questData.GetCurrentStep(); 
                if (stepData != null) { currentStep.SetupUIReward(stepData.RewardValue); }
                // This is set in both branches so that every slot leads on to the next.
                currentStep.ActionMoveNextStep = OnMoveNextStep;
            }
        }
        #endregion

        public void OnShowPrecautions()
        {
            PopupMessage popup = PopupMessage.Create("POPUP.QUEST.Precautions.Title", "POPUP.QUEST.Precautions.Message", 0f, PopupMessage.Type.Ok, UIWidget.Pivot.Left);
        }

        #region 버튼 활성/비활성
        void DisableOnClickButtons()
        {
            for (int i = 0; i < buttons.Length; i++) { buttons[i].enabled = false; }
        }

        void EnableOnClickButtons()
        {
            for (int i = 0; i < buttons.Length; i++) { buttons[i].enabled = true; }
        }
        #endregion

        #region [퀘스트 스텝 인포 처리]
        void SetupCurrentStepInfoUI()
        {
            QuestStepData step = questData.GetCurrentStep();
            if (step == null) { return; }

            currentStepInfo.SetupUI(step, GetSlotIcon(step.SlotType));
            // The callbacks are rebound each time, so the panel's buttons always call this popup.
            currentStepInfo.actionGetReward = GetReward;
            currentStepInfo.actionShowLink = ShowLink;

            EnableOnClickButtons();
        }
        #endregion

        #region 남아 있는 시간 업데이트
        void UpdateTimer()
        {
            if (questData == null) { return; }

            this.LeftTime = questData.GetLeftTime(ClientInfo.Instance.ServerTime);

            // When no time is left, the popup closes.
            if (this.LeftTime.TotalSeconds > 0)
            {
                this.leftTime.text = CommonTools.DisplayDefaultTime(this.LeftTime, false);
            }
            else
            {
                Close();
            }
        }
        #endregion

        void Update()
        {
            UpdateTimer();
        }
    }
}
