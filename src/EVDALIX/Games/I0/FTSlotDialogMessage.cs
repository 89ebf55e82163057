/*
 * Shows free-spin dialog messages: ShowDialogMessage stores the status and extra text, fills the
 * matching labels and either fades a notice in or, for a retrigger, shows it at full opacity and
 * closes it after one second.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class FTSlotDialogMessage : SlotDialogMessage
    {
        /// <summary>
        /// Reuses the free-spin win panel; the message is strAddtionalInfo, a space and the
        /// localized suffix, so it must run after ShowDialogMessage stores the text, e.g. "5" gives
        /// "5 " followed by the suffix.
        /// </summary>
        protected override void SetFreeSpinRetriggerNotifyLabels()
        {

            var title = FreeSpinWinNotify.transform.Find("TitleLabel");
            if (title != null)
            {
                var titleText = title.GetComponentInChildren<UILabel>();

                titleText.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FreeSpinsWinTitle");
            }

            title = FreeSpinWinNotify.transform.Find("MessageLabel");
            if (title != null)
            {
                var titleText = title.GetComponentInChildren<UILabel>();

                titleText.text = strAddtionalInfo + " " + SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FreeSpins");
            }
        }
        public override void ShowDialogMessage(E_DialogStatus staus, string addtionalInfo)
        {
            strAddtionalInfo = addtionalInfo;
            eCurrentStatus = staus;

            // Statuses not listed only update the stored status and text.
            switch (staus)
            {
                case E_DialogStatus.GetFreeSpinNotify:
                    bIsTransitionOk = false;
                    SetFreeSpinNotifyLabels();
                    FreeSpinNotifiy.SetActive(true);
                    StartCoroutine("NotifyFadeIn");
                    break;
                case E_DialogStatus.FreeSpinResultNotify:
                    bIsTransitionOk = false;
                    SetFreeSpinResultNotifyLabels();
                    FreeSpinWinNotify.SetActive(true);
                    StartCoroutine("NotifyFadeIn");
                    break;
                case E_DialogStatus.FreeSpinRetriggerNotify:
                    // No fade here: the panel alpha is forced to 1 and CloseDialogMessage is
                    // invoked by name after one second.
                    bIsTransitionOk = true;

                    FreeSpinWinNotify.SetActive(true);

                    UIPanel panel = FreeSpinWinNotify.GetComponent<UIPanel>();
                    if (panel != null)
                        panel.alpha = 1.0f;

                    SetFreeSpinRetriggerNotifyLabels();
                    Invoke("CloseDialogMessage", 1.0f);
                    break;
            }
        }
    }
}
