/*
 * Shows the bonus-start notice for free, wheel and pick games, and a change-bet warning.
 * ShowCTCBonusDialogMessage stores the extra info and status, clears bIsTransitionOk, fills the
 * message label, turns on the shared FreeSpinNotifiy object, starts the NotifyFadeIn coroutine and
 * enables exactly one of the three banners. The warning is shown by ShowChangeBetWarning and
 * closed by WarningPressOver, which hides it and raises ChangeBetHandler. CTCSlotUI subscribes to
 * that handler before showing the warning.
 */
using UnityEngine;
using EVDALIX.Games.I0.I018;
using Genesis.Presentation.Symbols.Flexible;

namespace EVDALIX.Games.I0
{
    //CTC  generic slot dialog message , use for free spin notify
    public class CTCSlotDialogMessage : SlotDialogMessage
    {
        [SerializeField]
        private UISprite    FreeGameBanner  = null;

        [SerializeField]
        private UISprite    WheelGameBanner = null;

        [SerializeField]
        private UISprite    PickGameBanner  = null;


        /// <summary>
        /// Raised once per dismissal of the warning, with this dialog as sender and empty event
        /// args.
        /// </summary>
        public System.EventHandler<System.EventArgs> ChangeBetHandler;

        [SerializeField]
        private GameObject ChangeBetMSG;

        public void ShowChangeBetWarning()
        {
            ChangeBetMSG.SetActive(true);
        }
        public void WarningPressOver()
        {
            OnChangeBetWarningClicked();
        }
        private void OnChangeBetWarningClicked()
        {
            // The warning is hidden before handlers run, so a handler that calls
            // ShowChangeBetWarning again leaves it visible.
            ChangeBetMSG.SetActive(false);
            // With no subscribers the click only hides the warning.
            if (null != ChangeBetHandler)
                ChangeBetHandler(this, System.EventArgs.Empty);
        }
        public void ShowCTCBonusDialogMessage(BonusType bType, E_DialogStatus staus, string addtionalInfo)
        {
            strAddtionalInfo = addtionalInfo;
            eCurrentStatus = staus;

            // A BonusType other than these three still stores the info and status, but changes no
            // banner and shows no notice.
            switch (bType)
            {
                case BonusType.FreeGame:
                    bIsTransitionOk = false;

                    SetFreeSpinNotifyLabels();

                    FreeSpinNotifiy.SetActive(true);

                    // Starting the coroutine by name needs a NotifyFadeIn coroutine method on this
                    // component.
                    Coroutine corNotifyFadeIn = StartCoroutine("NotifyFadeIn");

                    FreeGameBanner.enabled  = true;
                    WheelGameBanner.enabled = false;
                    PickGameBanner.enabled  = false;
                    break;

                case BonusType.WheelGame:
                    bIsTransitionOk = false;

                    SetWheelNotifyLabels();

                    FreeSpinNotifiy.SetActive(true);

                    Coroutine corNotifyFadeIn2 = StartCoroutine("NotifyFadeIn");

                    FreeGameBanner.enabled = false;
                    WheelGameBanner.enabled = true;
                    PickGameBanner.enabled = false;
                    break;

                case BonusType.PickGame:
                    bIsTransitionOk = false;

                    SetPickNotifyLabels();

                    FreeSpinNotifiy.SetActive(true);

                    Coroutine corNotifyFadeIn3 = StartCoroutine("NotifyFadeIn");

                    FreeGameBanner.enabled = false;
                    WheelGameBanner.enabled = false;
                    PickGameBanner.enabled = true;
                    break;
            }
        }


        protected void SetWheelNotifyLabels()
        {
            // The label is found by the child name MessageLabel; if there is no such child, the
            // text is left unchanged.
            Transform freeSpinMessageLabel = FreeSpinNotifiy.transform.Find ("MessageLabel");
            if (freeSpinMessageLabel != null)
            {
                freeSpinMessageLabel.GetComponentInChildren<UILabel>().text =
                    string.Format (SingletonNetwork<LocalizationSystem>.Instance.Localize ("SLOT.I018.WheelNotify"));
            }
        }

        protected void SetPickNotifyLabels()
        {
            Transform freeSpinMessageLabel = FreeSpinNotifiy.transform.Find ("MessageLabel");
            if (freeSpinMessageLabel != null)
            {
                freeSpinMessageLabel.GetComponentInChildren<UILabel>().text =
                    string.Format (SingletonNetwork<LocalizationSystem>.Instance.Localize ("SLOT.I018.PickNotify"));
            }
        }
    }
}
