/*
 * Slot UI that puts a one-time warning in front of the first bet change and maps keys to buttons.
 * Each bet button override first calls CheckCanChange. The first attempt subscribes to the dialog,
 * shows the warning and blocks the change. Once the warning is dismissed, isPlayerCanChangeBet
 * stays true, and every later change moves the chicken before the base handler runs. Update routes
 * key presses: any key closes an open warning, and otherwise plus or minus change the bet and
 * space stops or starts a spin.
 */
using UnityEngine;
using EVDALIX.Games.I0.I018;

namespace EVDALIX.Games.I0
{
    public class CTCSlotUI : SlotUI
    {
        private bool isPlayerCanChangeBet = false;
        private bool bWarningShow = false;

        [SerializeField]
        private CTCSlotDialogMessage ctcDialog;

        [SerializeField]
        private CTCChickenController ChickenCtrl;


        // handling this to have the warning popup
        protected override void OnMaxBetBtnClicked()
        {
            if (!CheckCanChange())
                return;
            // The chicken is repositioned before the base handler applies the new bet.
            ChickenCtrl.ChangeBetPosition();
            base.OnMaxBetBtnClicked();
        }

        protected override void OnClickBetMoneyPlus()
        {
            if (!CheckCanChange())
                return;
            ChickenCtrl.ChangeBetPosition();
            base.OnClickBetMoneyPlus();
        }

        protected override void OnClickBetMoneyMinus()
        {
            if (!CheckCanChange())
                return;
            ChickenCtrl.ChangeBetPosition();
            base.OnClickBetMoneyMinus();
        }

        private bool CheckCanChange()
        {
            if (isPlayerCanChangeBet)
                return true;

            // The subscription is removed again in SetPlayerCanChangeBet when the warning is
            // dismissed.
            ctcDialog.ChangeBetHandler += new System.EventHandler<System.EventArgs>(SetPlayerCanChangeBet);
            ctcDialog.ShowChangeBetWarning();
            bWarningShow = true;
            return false;
        }

        private void SetPlayerCanChangeBet(object sender, System.EventArgs e)
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            ctcDialog.ChangeBetHandler -= new System.EventHandler<System.EventArgs>(SetPlayerCanChangeBet);
            isPlayerCanChangeBet = true;
            bWarningShow = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.anyKeyDown)
            {
                // Returns here so the key that dismisses the warning does not also change the bet
                // or spin.
                if (bWarningShow)
                {
                    ctcDialog.WarningPressOver();
                    return;
                }

                // inputString holds the characters typed this frame, and GetKey stays true while a
                // key is held. The outer anyKeyDown check limits both to frames with a new press.
                if (Input.inputString == "+" || Input.GetKey(KeyCode.RightArrow))
                {
                    if (null != btnBetPreLinePlus)
                    {
                        if (btnBetPreLinePlus.isEnabled)
                        {
                            OnClickBetMoneyPlus();
                            return;
                        }
                    }
                }
                if (Input.inputString == "-" || Input.GetKey(KeyCode.LeftArrow))
                {
                    if (null != btnBetPreLineMinus)
                    {
                        if (btnBetPreLineMinus.isEnabled)
                        {
                            OnClickBetMoneyMinus();
                            return;
                        }
                    }
                }
                if (Input.inputString == " ")
                {
                    // The spin button's message target shows whether the reels are running; if it
                    // names neither method, space does nothing.
                    if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnStopClicked")
                    {
                        OnStopClicked();
                    }
                    else if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnSpinClicked")
                    {
                        OnSpinClicked();
                    }
                }
            }
        }
    }
}
