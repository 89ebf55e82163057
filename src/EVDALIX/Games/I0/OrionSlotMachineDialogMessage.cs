/*
 * Customizes the free spin notification dialog. It hides a stacked-wild sprite and sets a
 * localized detail label when the labels are filled. During the transition it shows the sprite
 * after 0.6 seconds, then waits one more second before reporting the animation finished.
 */
using System.Collections;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class OrionSlotMachineDialogMessage : SlotDialogMessage
    {
        [SerializeField]
        private UISprite spStackWild;

        protected override void SetFreeSpinNotifyLabels()
        {
            spStackWild.enabled = false;
            // The child named "MessageLabel2" is found by name and must exist with a UILabel
            // beneath it, or this line fails.
            FreeSpinNotifiy.transform.Find("MessageLabel2").GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I003.FreeSpinNotifyDetail");
            base.SetFreeSpinNotifyLabels();
        }

        protected override IEnumerator OnTransitionAnimateStart()
        {
            yield return new WaitForSeconds(0.6f);
            spStackWild.enabled = true;
            yield return new WaitForSeconds(1f);

            OnAnimationFinished(null);
        }
    }
}
