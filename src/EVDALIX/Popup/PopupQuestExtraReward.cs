/*
 * Shows an extra-reward amount and hides itself after autoHideDelay seconds. Show activates the
 * object, writes the value and starts the AutoHide coroutine. Hide runs when that wait ends or
 * when another caller invokes it.
 */
namespace EVDALIX.Popup
{
    using System;
    using System.Collections;
    using UnityEngine;
    using EVDALIX.Tools;
    using EVDALIX.UI;

    public sealed class PopupQuestExtraReward : MonoBehaviour
    {
        [SerializeField]
        private UIMoneyText reward;												///<	보상 메시지
        public Action ActionMoveNextStep;

        [SerializeField]
        private float autoHideDelay = 2f;

        public PopupQuestExtraReward()
        {

        }

        public void Show(long rewardValue)
        {
            CommonTools.SetActive(gameObject, true);
            reward.Money = rewardValue;

            StartCoroutine(AutoHide());
        }

        private IEnumerator AutoHide()
        {
            yield return new WaitForSeconds(autoHideDelay);

            Hide();
        }

        public void Hide()
        {
            // The next-step callback runs before deactivation, so it fires whether Hide comes from
            // the timer or from a direct call.
            if (ActionMoveNextStep != null)
            { ActionMoveNextStep.Invoke(); }

            CommonTools.SetActive(gameObject, false);
        }
    }
}
