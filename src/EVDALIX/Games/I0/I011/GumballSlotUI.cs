/*
 * Adds a one-time bet-change tip and keyboard control to the slot UI. The first bet-change click
 * opens the tip. Any key closes it. Plus or Right raises the bet, minus or Left lowers it, and
 * Space acts as the spin or stop button.
 */
using UnityEngine;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.M4.Web.Data;

namespace EVDALIX.Games.I0.I011 {
    public class GumballSlotUI : SlotUI{

        public GameObject ChangeBetTip;
        bool bShowWarning = false;
        bool wasTipChangedBefore = false;
    
        /// <summary>
        /// The first click only opens the tip. Later clicks change the bet.
        /// </summary>
        protected override void OnClickBetMoneyMinus() {

            if (!wasTipChangedBefore) {
                OpenChangeBetTip();
            }
            else {
                base.OnClickBetMoneyMinus();
            }
        }

        protected override void OnClickBetMoneyPlus() {

            if (!wasTipChangedBefore) {
                OpenChangeBetTip();
            }
            else {
                base.OnClickBetMoneyPlus();
            }
        }

		/// <summary>
		/// Unlike plus and minus, max bet is applied even on the click that opens the tip.
		/// </summary>
		protected override void OnMaxBetBtnClicked() {
			
			if(!wasTipChangedBefore) {
				OpenChangeBetTip();
			}
			
			base.OnMaxBetBtnClicked();
		}

        /// <summary>
        /// Sets wasTipChangedBefore, so the tip opens at most once for this component.
        /// </summary>
        void OpenChangeBetTip() {
            wasTipChangedBefore = true;
            ChangeBetTip.SetActive(true);
            bShowWarning = true;
        }

        public void CloseChangeBetTip() {
            ChangeBetTip.SetActive(false);
            bShowWarning = false;
        }

        void Update() {
            // While the tip is open, the first key only closes it and does nothing else.
            if (Input.anyKeyDown)
            {
                if (bShowWarning == true)
                {
                    CloseChangeBetTip();
                    return;
                }

                if(Input.inputString == "+" || Input.GetKey(KeyCode.RightArrow))
                {
                    if (null != this.btnBetPreLinePlus)
                    {
                        if (this.btnBetPreLinePlus.isEnabled == true)
                        {
                            this.OnClickBetMoneyPlus();
                            return;
                        }
                    }
                }
                if (Input.inputString == "-" || Input.GetKey(KeyCode.LeftArrow))
                {
                    if (null != this.btnBetPreLineMinus)
                    {
                        if (this.btnBetPreLineMinus.isEnabled == true)
                        {
                            this.OnClickBetMoneyMinus();
                            return;
                        }
                    }
                }
                if (Input.inputString == " ")
                {
                    // Space calls whichever handler the spin button's UIButtonMessage currently
                    // names, so it acts as stop while the reels spin and as spin otherwise.
                    if (this.imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnStopClicked")
                    {
                        this.OnStopClicked();
                    }
                    else if (this.imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnSpinClicked")
                    {
                        this.OnSpinClicked();
                    }
                }
            }
        }

    }
}
