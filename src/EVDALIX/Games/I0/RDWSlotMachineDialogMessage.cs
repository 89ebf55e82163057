/*
 * Fills the free-spin notice with localized text and ends its transition after a fixed two-second
 * wait rather than waiting on an animation.
 */
using UnityEngine;
using System.Collections;

namespace EVDALIX.Games.I0
{
	public class RDWSlotMachineDialogMessage : SlotDialogMessage {  
        //--------------------------------------------------------------------------
        protected override void SetFreeSpinNotifyLabels()
		{
			// MessageLabel2 is expected to exist, while MessageLabel is optional and skipped when
			// it is missing.
			UILabel lbFreeSpin = this.FreeSpinNotifiy.transform.Find("MessageLabel2").GetComponentInChildren<UILabel>();
			lbFreeSpin.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I004.FreeSpinNotifyDetail");
            Transform tsMessageLabel = this.FreeSpinNotifiy.transform.Find("MessageLabel");
            if (tsMessageLabel != null)
            {
                UILabel lbMessage = tsMessageLabel.GetComponentInChildren<UILabel>();
                // The localized template is formatted with strAddtionalInfo as its argument.
                lbMessage.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I012.FreeSpin"), strAddtionalInfo);
            }
		}

        protected override IEnumerator OnTransitionAnimateStart()
        {
            yield return new WaitForSeconds(2.0f);
            this.OnAnimationFinished(null);
        }

    }

}
