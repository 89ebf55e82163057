namespace EVDALIX.Popup
{
    using System;
    using UnityEngine;
    using EVDALIX.Tools;
    using EVDALIX.UI;

    public sealed class PopupQuestStep : UIBaseWidget
    {
        [SerializeField]
        private SpriteRenderer slot;
        [SerializeField]
        private UILabel activeStepName;									///<	슬롯 이름(활성화, 보상을 받지 않은 상태)
        [SerializeField]
        private UILabel inactiveStepName;								///<	슬롯 이름(비활성화, 받았거나 다른 단계인 상태)
        [SerializeField]
        private UILabel reward;
        [SerializeField]
        private Animator animator;

        public Action ActionShowStepInfo;
        public Action ActionShowRewardPopup;
        public Action ActionMoveNextStep;

        private bool ignoreEvent = false;

        /// <summary>
        /// 추가 보상 여부 (연출이 조금 다름)
        /// </summary>
        /// <value><c>true</c> if extra reward; otherwise, <c>false</c>.</value>
        public bool ExtraReward { get; set; }

        public PopupQuestStep()
        {

        }

        /// <summary>
        /// Both name labels always get the same text; the animator shows one or the other by state.
        /// A null slotIcon keeps the sprite already set.
        /// </summary>
        public void SetupUI(PopupQuest.State state, string name, bool extraReward = false, Sprite slotIcon = null)
        {
            gameObject.SetActive(true);

            activeStepName.text = name;
            inactiveStepName.text = name;

            if (slotIcon != null)
            {
                slot.sprite = slotIcon;
            }

            // ExtraReward is set before State so the transition chosen from the new state already
            // sees the right flag.
            SetAnimationExtraReward(extraReward);
            SetAnimation(state);


            // 보상을 획득한 상태에서 팝업이 시작되면 즉시 실행되도록 서둘러준다
            if (state == PopupQuest.State.Clear)
            {
                // 이벤트 무시 (즉시 끝나기 때문에 불필요한 이벤트 처리를 막아준다)
                ignoreEvent = true;
                // ignoreEvent swallows the next OnMoveNextStep, which the fast-forwarded animation
                // fires right away, so an already cleared step does not advance again.
                animator.speed = 100f;
            }
            else
            {
                animator.speed = 1f;
            }
        }

        public void SetupUIReward(long rewardValue)
        {
            reward.text = CommonTools.MoneyFormat(rewardValue, MoneyCurrency.None, MoneyType.FullMoney, false, false, false, true);
        }

        /// <summary>
        /// 추가 보상 애니메이션 설정
        /// </summary>
        /// <param name="extraReward">Extra reward.</param>
        private void SetAnimationExtraReward(bool extraReward)
        {
            if (animator == null)
            { return; }

            // The ExtraReward property is only updated when an animator exists.
            ExtraReward = extraReward;
            animator.SetBool("ExtraReward", extraReward);
        }

        /// <summary>
        /// 애니메이션 설정 (뒤로가기 등, 특정 상태로 재생을 시작해야 하는 상황이라면 예외처리 필요함)
        /// </summary>
        /// <param name="state">State.</param>
        private void SetAnimation(PopupQuest.State state)
        {
            if (animator == null)
            { return; }

            animator.SetInteger("State", (int)state);
        }

        public void OnGetReward()
        {
            // 소모되는 UI 트윈 시작
            SetAnimation(PopupQuest.State.Clear);
        }

        public void OnShow()
        {
            // 팝업 애니메이션 시작
            SetAnimation(PopupQuest.State.Show);
        }

        public void OnShowStepInfo()
        {
            if (ActionShowStepInfo != null)
            {
                ActionShowStepInfo.Invoke();
            }
        }

        /// <summary>
        /// Called from an animation event. The first call after a Clear setup only resets the flag
        /// and the speed, so later calls advance normally.
        /// </summary>
        public void OnMoveNextStep()
        {
            if (ignoreEvent)
            {
                ignoreEvent = false;
                animator.speed = 1f;

                return;
            }
            // 스탭 완료 후 다음 스탭으로 이동시킨다(애니메이션 트리거)
            if (ActionMoveNextStep != null)
            {
                ActionMoveNextStep.Invoke();
            }
        }

        /// <summary>
        /// 추가 보상 (컷인 연출 전용)
        /// </summary>
        public void OnShowRewardPopup()
        {
            if (ActionShowRewardPopup != null)
            {
                ActionShowRewardPopup.Invoke();
            }
        }
    }
}
