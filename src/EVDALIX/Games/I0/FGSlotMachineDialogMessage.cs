/*
 * Adjusts the slot dialog for this game: free-spin notices fill a second message label with
 * localized text before the base labels are set, and the transition step waits one second before
 * reporting the animation finished.
 */
using UnityEngine;
using Genesis.Presentation;
using System.Collections;
using UnityEngine.UI;

namespace EVDALIX.Games.I0
{
    public class FGSlotMachineDialogMessage : SlotDialogMessage
    {
        protected override void SetFreeSpinNotifyLabels()
        {
            FreeSpinNotifiy.transform.Find("MessageLabel2").GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I009.Features.1.2");

            base.SetFreeSpinNotifyLabels();
        }

        protected override IEnumerator OnTransitionAnimateStart()
        {
            // Fixed one-second hold in place of a transition animation.
            yield return new WaitForSeconds(1f);

            OnAnimationFinished(null);
        }
    }

}
