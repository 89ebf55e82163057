/*
 * Overrides the free-spin notification text by finding the MessageLabel child and filling the
 * localized bonus-notify format with strAddtionalInfo; nothing changes when that child is absent.
 */
using UnityEngine;
using EVDALIX;
using EVDALIX.Games.I0;

namespace EVDALIX.Games.I019
{
    public class TOLSlotDialogMessage : SlotDialogMessage
    {
        protected override void SetFreeSpinNotifyLabels()
        {
            Transform goMsgLabel = FreeSpinNotifiy.transform.Find("MessageLabel");
            if (goMsgLabel != null)
                goMsgLabel.GetComponentInChildren<UILabel>().text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I019.BonusNotify"), strAddtionalInfo);
        }
    }
}
