/*
 * Changes the free spin notify labels and makes the transition a fixed two-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu( "EVDALIX/SLOTS/I0/I002/Dialog Message" )]
    public class LLSlotMachineDialogMessage : SlotDialogMessage
    {
        protected override void SetFreeSpinNotifyLabels()
        {
            // The detail label is always set. For Korean the main label is emptied; for other
            // languages the base class sets it.
            FreeSpinNotifiy.transform.Find( "MessageLabel2" ).GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I002.FreeSpinNotifyDetail");
            if(SingletonNetwork<LocalizationSystem>.Instance.CurrentLanguage == SystemLanguage.Korean)
                FreeSpinNotifiy.transform.Find( "MessageLabel" ).GetComponentInChildren<UILabel>().text = string.Empty;
            else
                base.SetFreeSpinNotifyLabels();
        }
        protected override IEnumerator OnTransitionAnimateStart()
        {
            yield return new WaitForSeconds(2f);
            // The animation is reported finished with a null argument.
            OnAnimationFinished(null);
        }
    }
}
