/*
 * Sets how the spin and autoplay buttons of the slot UI look and respond. SetBtnSpinEnable
 * switches the spin button between spin and stop behaviour according to the current spin status.
 * SetIsBtnAutoEnable shows either a stop state with the remaining auto-spin count or the plain
 * autoplay state, and allows that button only in the base machine status.
 */
using UnityEngine;
namespace EVDALIX.Games.I019
{
    public class TOLSlotUI : I0.SlotUI
    {
        protected override void SetBtnSpinEnable(bool isEnable)
        {
            if (this.imBtnSpin != null)
            {
                UIButtonMessage uiBtnMessage = this.imBtnSpin.GetComponent<UIButtonMessage>();

                // When enabling, the click message and sprites follow eCurrentSpinStatus: eSpin
                // routes clicks to OnSpinClicked and eStop to OnStopClicked, while any other
                // status leaves the previous handler and sprites as they were.
                if (isEnable == true)
                {
                    switch (eCurrentSpinStatus)
                    {
                        case E_SpinStatus.eSpin:

                            if (uiBtnMessage != null)
                            {
                                uiBtnMessage.functionName = "OnSpinClicked";
                            }

                            this.imBtnSpin.normalSprite = "spin_idle";
                            this.imBtnSpin.hoverSprite = "spin_over";
                            this.imBtnSpin.pressedSprite = "spin_pressed";
                            this.imBtnSpin.normalSprite = "spin_idle";
                            // Besides the per-state sprites the button switches between, this sets
                            // the sprite shown right away.
                            this.imBtnSpin.GetComponent<UISprite>().spriteName = "spin_idle";
                            break;

                        case E_SpinStatus.eStop:

                            if (uiBtnMessage != null)
                            {
                                uiBtnMessage.functionName = "OnStopClicked";
                            }

                            this.imBtnSpin.normalSprite = "stop_idle";
                            this.imBtnSpin.hoverSprite = "stop_over";
                            this.imBtnSpin.pressedSprite = "stop_pressed";
                            this.imBtnSpin.normalSprite = "stop_idle";
                            this.imBtnSpin.GetComponent<UISprite>().spriteName = "stop_idle";
                            break;
                    }
                }
                else if (uiBtnMessage != null)
                {
                    // Disabling clears the message name as well as turning off the enabled flag.
                    uiBtnMessage.functionName = string.Empty;
                }

                // This is applied in every case, after the handler and sprites have been set.
                this.imBtnSpin.isEnabled = isEnable;
            }
        }

        protected override void SetIsBtnAutoEnable(bool isEnable)
        {
            // The auto spin popup is closed on every call, whether the button is being enabled or
            // not.
            EVDALIX.Tools.CommonTools.SetActive(this.objAutoSpinPopup, false);

            if (M_MachineStatus == E_MachineStatus.eBase)
            {
                // A positive counter shows stop sprites and the count left, e.g. "12" for 12
                // remaining; at zero the button goes back to the autoplay sprites and the count is
                // hidden.
                if (iAutoBetCounter > 0)
                {
                    if (this.imBtnAutoSpin != null)
                    {
                        this.imBtnAutoSpin.normalSprite = "stop_idle";
                        this.imBtnAutoSpin.hoverSprite = "stop_over";
                        this.imBtnAutoSpin.pressedSprite = "stop_pressed";
                        this.imBtnAutoSpin.normalSprite = "stop_idle";
                        this.imBtnAutoSpin.GetComponent<UISprite>().spriteName = "stop_idle";
                    }

                    if (this.labelAutoSpinCounter != null)
                    {
                        EVDALIX.Tools.CommonTools.SetActive(this.labelAutoSpinCounter, true);
                        this.labelAutoSpinCounter.text = iAutoBetCounter.ToString();
                    }
                }
                else
                {
                    if (this.imBtnAutoSpin != null)
                    {
                        this.imBtnAutoSpin.normalSprite = "autoplay_idle";
                        this.imBtnAutoSpin.hoverSprite = "autoplay_over";
                        this.imBtnAutoSpin.pressedSprite = "autoplay_pressed";
                        this.imBtnAutoSpin.normalSprite = "autoplay_idle";
                        this.imBtnAutoSpin.GetComponent<UISprite>().spriteName = "autoplay_idle";
                    }

                    if (this.labelAutoSpinCounter != null)
                    {
                        EVDALIX.Tools.CommonTools.SetActive(this.labelAutoSpinCounter, false);
                    }
                }

                EVDALIX.Tools.CommonTools.SetButtonEnable(this.imBtnAutoSpin, isEnable);
            }
            else
            {
                // Outside the base status the counter is hidden and the button is disabled,
                // whatever isEnable says.
                EVDALIX.Tools.CommonTools.SetActive(this.labelAutoSpinCounter, false);
                EVDALIX.Tools.CommonTools.SetButtonEnable(this.imBtnAutoSpin, false);
            }
        }
    }
}
