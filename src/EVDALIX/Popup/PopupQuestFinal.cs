/*
 * Drives the final quest reward popup through an Animator "State" integer. SetupUI activates the
 * object, writes the reward into every label and selects the animation state. A Clear start runs
 * the animator 100 times faster. The On* methods switch the state or forward to
 * ActionShowRewardPopup.
 */
namespace EVDALIX.Popup
{
    using System;
    using UnityEngine;
    using EVDALIX.Tools;
    using EVDALIX.UI;

    public sealed class PopupQuestFinal : UIBaseWidget
    {
        [SerializeField]
        private UILabel[] rewards;

        [SerializeField]
        private Animator animator;

        public Action ActionShowRewardPopup;
        public Action ActionMoveNextStep;

        public bool ExtraReward { get; set; }

        public PopupQuestFinal()
        {

        }

        public void SetupUI(PopupQuest.State state, long rewardValue)
        {
            gameObject.SetActive(true);

            for (int i = 0; i < rewards.Length; i++)
            {
                // Every label gets the same formatted value, so all reward labels show one amount.
                rewards[i].text = CommonTools.MoneyFormat(rewardValue, MoneyCurrency.None, MoneyType.FullMoney, false, false, false, true);
            }

            SetAnimation(state);

            // 보상을 획득한 상태에서 팝업이 시작되면 즉시 실행되도록 서둘러준다
            if (state == PopupQuest.State.Clear)
            {
                // Starting already in Clear plays the clear animation almost at once, so a popup
                // opened after the reward was taken skips to its end state.
                animator.speed = 100f;
            }
            else
            {
                animator.speed = 1f;
            }
        }

        /// <summary>
        /// 애니메이션 설정 (뒤로가기 등, 특정 상태로 재생을 시작해야 하는 상황이라면 예외처리 필요함)
        /// </summary>
        /// <param name="state">State.</param>
        private void SetAnimation(PopupQuest.State state)
        {
            if (animator == null)
            { return; }

            // The enum is passed as its integer value, so PopupQuest.State's numeric values must
            // match the animator's transition conditions.
            animator.SetInteger("State", (int)state);
        }

        public void OnShow()
        {
            // 팝업 애니메이션 시작
            SetAnimation(PopupQuest.State.Show);

        }

        public void OnClear()
        {
            // 소모되는 퀘스트 UI 트윈 시작
            SetAnimation(PopupQuest.State.Clear);
        }

        public void OnShowRewardPopup()
        {
            // Without a listener nothing happens, so no reward popup appears.
            if (ActionShowRewardPopup != null)
            {
                ActionShowRewardPopup.Invoke();
            }
        }
    }
}
