/*
 * Moves its object to a local target with a linear LeanTween after a delay, then hides it. When
 * the delay ends and when the move completes, it sends a named message with this object to an
 * optional receiver. While the daily bonus popup is in Skip, the delay and duration become zero,
 * so both happen at once.
 */
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
    public sealed class PopupDailyBonusFX : UIBaseWidget
    {
        [SerializeField]
        private float duration;

        [SerializeField]
        private float delay;

        [SerializeField]
        private Vector3 target = Vector3.zero;

        [SerializeField]
        private GameObject eventReceiverAfterDelay;

        [SerializeField]
        private string eventMethodAfterDelay = string.Empty;

        [SerializeField]
        private GameObject eventReceiverAfterDuration;

        [SerializeField]
        private string eventMethodAfterDuration = string.Empty;

        private void Start()
        {
            // The popup state is read only once at Start, so FX created after a skip finish
            // immediately.
            if (PopupDailyBonus.Instance.CurrentState == PopupDailyBonus.State.Skip)
            {
                duration = 0.0f;
                delay = 0.0f;
            }

            Invoke("OnDelay", delay);
            LeanTween.moveLocal(gameObject, target, duration)
                .setDelay(delay)
                .setEase(LeanTweenType.linear)
                .setOnComplete(() =>
                {
                    // Hiding comes before the message, so the receiver gets this object already
                    // inactive.
                    CommonTools.SetActive(this, false);

                    if (eventReceiverAfterDuration != null)
                        eventReceiverAfterDuration.SendMessage(eventMethodAfterDuration, gameObject, SendMessageOptions.DontRequireReceiver);
                });
        }

        private void OnDelay()
        {
            if (eventReceiverAfterDelay != null)
                eventReceiverAfterDelay.SendMessage(eventMethodAfterDelay, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
