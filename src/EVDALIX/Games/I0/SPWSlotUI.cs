/*
 * A slot UI variant that switches the spin button between a spin action and a stop action and maps
 * keyboard keys onto the bet and spin controls. SetBtnSpinEnable rewrites the button's message
 * target and sprites from eCurrentSpinStatus. Update then reads that target name to decide what
 * space does, so the two are tied together through the functionName string.
 */
using UnityEngine;
using EVDALIX;

namespace EVDALIX.Games.I0
{
    public class SPWSlotUI : SlotUI
    {

        /// <summary>
        /// For eSpin and eStop, the method the button calls and its four state sprites are set to
        /// match; any other status only changes the enabled flag. Sprites change only when
        /// spBtnSpinIcon exists.
        /// </summary>
        protected override void SetBtnSpinEnable(bool isEnable)
        {
            if (imBtnSpin != null)
            {
                
                UIButtonMessage imButtonScript = imBtnSpin.GetComponent<UIButtonMessage>();

                switch (eCurrentSpinStatus)
                {
                    case E_SpinStatus.eSpin:
                        {
                            if (imButtonScript != null)
                            {
                                imButtonScript.functionName = "OnSpinClicked";
                            }

                            if (spBtnSpinIcon != null)
                            {
                                imBtnSpin.normalSprite = "Spin_Icon";
                                imBtnSpin.hoverSprite = "Spin_Over";
                                imBtnSpin.pressedSprite = "Spin_Press";
                                imBtnSpin.disabledSprite = "Spin_Disabled";
                              
                                spBtnSpinIcon.spriteName = "Spin_Icon";
                                spBtnSpinIcon.transform.localScale = v3BtnSpinIconLocalScale;
                            }
                        }
                        break;
                    case E_SpinStatus.eStop:
                        {
                            if (imButtonScript != null)
                            {
                                imButtonScript.functionName = "OnStopClicked";
                            }

                            if (spBtnSpinIcon)
                            {
                                imBtnSpin.normalSprite = "Stop_Icon";
                                imBtnSpin.hoverSprite = "Stop_Icon";
                                imBtnSpin.pressedSprite = "Stop_Icon";
                                imBtnSpin.disabledSprite = "Stop_Icon";

                                spBtnSpinIcon.spriteName = "Stop_Icon";
                                spBtnSpinIcon.transform.localScale = v3BtnStopIconLocalScale;
                            }
                        }
                        break;
                }

                // The enabled state is applied last, after the look, for every status.
                imBtnSpin.isEnabled = isEnable;
            }
        }

        /// <summary>
        /// At most one bet change runs per frame, because each branch returns. Arrows are read with
        /// GetKey, so an arrow held down counts in any frame where some key is newly pressed.
        /// </summary>
        void Update()
        {
            if (Input.anyKeyDown)
            {
                if (Input.inputString == "+" || Input.GetKey(KeyCode.RightArrow))
                {
                    if (btnBetPreLinePlus != null && btnBetPreLinePlus.isEnabled)
                    {
                        this.OnClickBetMoneyPlus();
                        return;
                    }
                   
                }
                if (Input.inputString == "-" || Input.GetKey(KeyCode.LeftArrow))
                {
                    if (btnBetPreLineMinus != null)
                    {
                        if (btnBetPreLineMinus.isEnabled)
                        {
                            this.OnClickBetMoneyMinus();
                            return;
                        }
                    }
                }
                // Space triggers whichever action the button currently sends. The stop check comes
                // first and returns, so one press never both stops and spins.
                if (Input.inputString == " ")
                {
                    if (imBtnSpin.isEnabled)
                    {
                        if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnStopClicked")
                        {
                            this.OnStopClicked();
                            return;
                        }
                    }

                    if (imBtnSpin.isEnabled)
                    {
                        if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnSpinClicked")
                        {
                            this.OnSpinClicked();
                        }
                    }
                }
            }
        }
    }
}
