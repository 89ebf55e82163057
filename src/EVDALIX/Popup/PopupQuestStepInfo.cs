/*
 * Fills a quest step detail panel from QuestStepData: the reward amount, the slot icon, up to one
 * line per mission slot and the reward buttons. SetupUI writes each mission's text through
 * SetupMission. It then hooks SetupReward onto the step data so later achieved or rewarded changes
 * toggle the buttons. Clicking the reward button calls actionGetReward. Clicking the link passes
 * the stored slot type to actionShowLink.
 */
namespace EVDALIX.Popup
{
    using System;
    using UnityEngine;
    using EVDALIX.Tools;
    using EVDALIX.UI;
    using EVDALIX.DataPool;

    /// <summary>
    /// Bundles the labels, bar and container object for one mission slot; SetActive only toggles
    /// the container.
    /// </summary>
    [Serializable]
    public class QuestMissionInfo
    {
        [SerializeField]
        private GameObject mission;					///< 슬롯 단위 정보 컨테이너
        [SerializeField]
        public UILabel fullInfo;						///< 전체 미션 텍스트
        [SerializeField]
        public UILabel shortInfo;						///< 진행중인 미션에 대한 개별 정보
        [SerializeField]
        public UILabel progressValue;					///< 진행 값 (세부 정보)
        [SerializeField]
        public UISprite progress;						///< 진행상태 표시 바
        [SerializeField]
        public bool complete;							///< 미션을 완료했는지 여부
        public void SetActive(bool active)
        {
            CommonTools.SetActive(mission, active);
        }
    }

    public sealed class PopupQuestStepInfo : UIBaseWidget
    {
        /// <summary>
        /// The array length is both the number of mission lines shown and the upper bound on any
        /// mission Key that SetupMission accepts.
        /// </summary>
        [SerializeField]
        private QuestMissionInfo[] missionInfo;	    ///< 미션 정보 컨테이너 집합 (최대 3개가 되도록 설정it)
        [SerializeField]
        private SpriteRenderer slot;					///< 슬롯 이미지
        [SerializeField]
        private UILabel reward;
        [SerializeField]
        private GameObject slotLink;
        [SerializeField]
        private GameObject getReward;					///< 보상받기 버튼
        [SerializeField]
        private GameObject getRewardFX;                 ///< 보상받기 버튼 fx
        [SerializeField]
        private Color normal;							///< 기본 텍스트 색상 값
        [SerializeField]
        private Color complete;							///< 미션 완료시 텍스트 색상 값
        [SerializeField]
        private Animator animation;						///< 애니메이션

        public Action actionGetReward;  ///< 보상을 받았을 때의 액션
        public Action<string> actionShowLink;           ///< 슬롯링크
        /// <summary>
        /// Captured in SetupUI and handed to actionShowLink on click.
        /// </summary>
        string slotType;                                ///< 슬롯타입

        public PopupQuestStepInfo()
        {

        }

        /// <summary>
        /// UI를 설정한다
        /// </summary>
        public void SetupUI(QuestStepData stepData, Sprite slotIcon)
        {
            CommonTools.SetActive(gameObject, true);
            ShowAnimation();

            reward.text = CommonTools.MoneyFormat(stepData.RewardValue, MoneyCurrency.None, MoneyType.FullMoney, false, false, false, true);

            slot.sprite = slotIcon;

            // 미션 정보를 설정한다
            for (int i = 0; i < missionInfo.Length; i++)
            {
                // Slots past the step's mission count are hidden; with three slots and two
                // missions, slot index 2 is turned off.
                if (i >= stepData.GetMissions().Count)
                {
                    missionInfo[i].SetActive(false);
                    continue;
                }

                QuestStepMissionData missionData = stepData.GetMission(i);

                // A null mission skips the slot without changing whether it is shown.
                if (missionData == null)
                    { continue; }

                missionInfo[i].SetActive(true);

                // Slot i is activated here, but SetupMission writes into
                // missionInfo[missionData.Key], so the key must equal the index for the text to
                // land in the shown slot.
                SetupMission(stepData, missionData);

            }

            if (stepData != null)
            {
                slotType = stepData.SlotType;
            }

            // Assigning with = replaces any handler already on ActionReward, so only the panel set
            // up last receives reward updates.
            stepData.ActionReward = SetupReward;
            // Applies the current reward state now rather than waiting for the next change.
            SetupReward(stepData.Achieved, stepData.Rewarded);
        }

        /// <summary>
        /// 미션 정보
        /// </summary>
        /// <param name="stepData"></param>
        /// <param name="missionData"></param>
        private void SetupMission(QuestStepData stepData, QuestStepMissionData missionData)
        {
            int maxKeys = missionInfo.Length;
            int key = missionData.Key;

            // Keys at or past the slot count are reported through Error and leave every slot's
            // text untouched.
            if (key >= maxKeys)
            {
                Error(" > SetupMission Key over");
                return;
            }
            string missionFullInfo = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.QUEST.MISSION." + missionData.Type.ToString());
            // The mission counts as complete once current reaches the condition: 5 of 5 gives 1.0
            // and takes the complete branch, while 3 of 5 gives 0.6 and stays in progress.
            float missionRate = (float)missionData.CurrentValue / (float)missionData.ConditionValue;
            if (missionRate >= 1)
            {
                // 완료했을 때
                missionRate = 1;
                // The complete line fills the localized template with the condition value, appends
                // the localized completion word and uses the complete color.
                missionInfo[key].fullInfo.text = string.Format(missionFullInfo, missionData.ConditionValue) + " " + SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.QUEST.COMPLTE");
                missionInfo[key].fullInfo.color = complete;
            }
            else
            {
                // 진행중
                string conditionValue = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.QUEST.PROGRESS.COLOR"), missionData.ConditionValue);

                // Mission types that QuestInfo marks as once show a fixed 0/1 counter; all other
                // types show current/condition, for example 3/5.
                if (Singleton<QuestInfo>.Instance.IsTypeOnce(stepData.SlotType, missionData.Type) == true)
                {
                    missionInfo[key].fullInfo.text = string.Format(missionFullInfo, conditionValue) + string.Format(" [FDC689][0/1][DC7B1D]");
                }
                else
                {
                    missionInfo[key].fullInfo.text = string.Format(missionFullInfo, conditionValue) + string.Format(" [FDC689][{0}/{1}][DC7B1D]", missionData.CurrentValue, missionData.ConditionValue);
                }
                missionInfo[key].fullInfo.color = normal;
            }


        }

        /// <summary>
        /// 팝업, Setup 일 때 보일 애니메이션을 작동
        /// </summary>
        public void ShowAnimation()
        {
            animation.SetBool("Show", true);
        }

        /// <summary>
        /// 팝업, Cleanup이 일어날 때 사라질 애니메이션을 작동
        /// </summary>
        public void HideAnimation()
        {
            animation.SetBool("Show", false);
        }

        /// <summary>
        /// 보상에 관한 정보를 갱신하는 메소드
        /// </summary>
        /// <param name="Achieved"></param>
        /// <param name="rewarded"></param>
        public void SetupReward(bool Achieved, bool rewarded)
        {
            // The reward is gettable only when it is achieved and not yet rewarded. In that case
            // the reward button and its effect show and the slot link hides; in every other case
            // only the link shows.
            bool isGettable	= false;

            // 보상을 받을 수 있는 상태일 때
            if (Achieved)
            {
                if (rewarded == false)
                {
                    isGettable = true;
                }
            }

            // UI 업데이트

            // 보상 버튼
            CommonTools.SetActive(slotLink, !isGettable);
            CommonTools.SetActive(getReward, isGettable);
            CommonTools.SetActive(getRewardFX, isGettable);
        }

        /// <summary>
        /// Hides all three controls whatever the reward state is.
        /// </summary>
        public void DisableReward()
        {
            CommonTools.SetActive(slotLink, false);
            CommonTools.SetActive(getReward, false);
            CommonTools.SetActive(getRewardFX, false);
        }

        // 보상을 클릭했을 때 호출되는 메소드
        public void OnClickGetReward()
        {
            if (actionGetReward != null)
            {
                actionGetReward();
            }

            // The button effect is turned off even if no callback is registered.
            CommonTools.SetActive(getRewardFX, false);
        }

        public void OnClickShowLink()
        {
            if (actionShowLink != null)
            {
                actionShowLink(slotType);
            }
        }
    }
}
