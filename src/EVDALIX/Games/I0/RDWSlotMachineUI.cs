/*
 * Extends the slot UI so the bet-per-line plus and minus buttons grey out and stop accepting
 * clicks while an auto-bet runs, and maps keyboard keys onto the same actions. The colliders act
 * as the shared gate: a key reaches a bet button only when that button's collider is enabled, so
 * keys follow the same enable rules as clicks.
 */
using EVDALIX.Games.I0;
using UnityEngine;


namespace EVDALIX.Games.I0
{
    public class RDWSlotMachineUI : SlotUI
    {
        //--------------------------------------------------------------------------
        [SerializeField]
        private UIButtonScale btnPlus;
        [SerializeField]
        private UIButtonScale btnMinus;
        [SerializeField]
        private BoxCollider colliderPlus;
        [SerializeField]
        private BoxCollider colliderMinus;
        [SerializeField]
        private Color btnEnableColor;
        [SerializeField]
        private Color btnDisableColor;
        //--------------------------------------------------------------------------
        protected override void SetIsBtnBetPreLineEnable(bool isEnable)
        {
            // A positive auto-bet counter overrides the caller and disables the bet buttons.
            if (iAutoBetCounter > 0)
            {
                isEnable = false;
            }
            if(btnPlus != null)
            {
                btnPlus.enabled = isEnable;
                // The label colour shows the state; each button object is expected to carry a
                // UILabel.
                UILabel lb = btnPlus.gameObject.GetComponent<UILabel>();
                lb.color = isEnable ? btnEnableColor : btnDisableColor;
            }
            if(btnMinus != null)
            {
                btnMinus.enabled = isEnable;
                UILabel lb = btnMinus.gameObject.GetComponent<UILabel>();
                lb.color = isEnable ? btnEnableColor : btnDisableColor;
            }
            if(colliderPlus!=null)
            {
                colliderPlus.enabled = isEnable;
            }
            if (colliderMinus != null)
            {
                colliderMinus.enabled = isEnable;
            }
            base.SetIsBtnBetPreLineEnable(isEnable);
        }
        //--------------------------------------------------------------------------
        private void Update()
        {
            if (Input.anyKeyDown)
            {
                // Plus or the right arrow raises the bet, and minus or the left arrow lowers it;
                // the return stops a second action within the same frame.
                if (Input.inputString == @"+" || Input.GetKey(KeyCode.RightArrow))
                {
                    if(colliderPlus != null)
                    {
                        if(colliderPlus.enabled)
                        {
                            OnClickBetMoneyPlus();
                            return;
                        }
                    }
                }
                if (Input.inputString == @"-" || Input.GetKey(KeyCode.LeftArrow))
                {
                    if (colliderMinus != null)
                    {
                        if (colliderMinus.enabled)
                        {
                            OnClickBetMoneyMinus();
                            return;
                        }
                    }
                }
                // Space triggers whichever handler the spin button is currently bound to by name
                // on its UIButtonMessage, acting as stop or spin accordingly.
                if (Input.inputString == @" ")
                {
                    if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == @"OnStopClicked")
                    {
                        OnStopClicked();
                    }
                    else if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == @"OnSpinClicked")
                    {
                        OnSpinClicked();
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
    }


}
