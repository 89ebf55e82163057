/*
 * Adjusts the base slot UI's spin and auto-spin buttons for this game. The spin button is rewired
 * by changing the handler name its UIButtonMessage sends, and its icon sprite and scale follow the
 * current spin status. The auto-spin button shows a remaining count or the idle autoplay icon, but
 * only while the machine is in base status; in any other status it is hidden and disabled.
 * SetFTFreeSpinCanSpin puts the machine in bonus status with a spin-ready state, so the next
 * SetIsBtnAutoEnable call turns auto-spin off.
 */
using UnityEngine;

using EVDALIX.Tools;

namespace EVDALIX.Games.I0
{
    public class FTSlotUI : SlotUI
    {
        #region Public Function
        public FTSlotUI() : base()
        {
        }

        /// <summary>
        /// Only sets the two status fields; the button visuals change when SetBtnSpinEnable or
        /// SetIsBtnAutoEnable next runs.
        /// </summary>
        public void SetFTFreeSpinCanSpin()
        {
            M_MachineStatus = SlotUI.E_MachineStatus.eBonus;
            eCurrentSpinStatus = SlotUI.E_SpinStatus.eSpin;
        }
        #endregion

        #region Protected Function
        /// <summary>
        /// When enabling, the spin status picks both the handler name the button sends and its
        /// icon; a status other than eSpin or eStop leaves both as they were. When disabling, the
        /// handler name is cleared but the icon is left alone. The button's enabled flag is set in
        /// every case.
        /// </summary>
        protected override void SetBtnSpinEnable( bool isEnable )
        {
            if ( null != imBtnSpin )
            {
                UIButtonMessage btnMessage = imBtnSpin.GetComponent<UIButtonMessage>();
                if ( isEnable )
                {
                    switch ( eCurrentSpinStatus )
                    {
                        case E_SpinStatus.eSpin:
                            if ( null != btnMessage )
                            {
                                btnMessage.functionName = "OnSpinClicked";
                            }
                            if ( null != spBtnSpinIcon )
                            {
                                spBtnSpinIcon.spriteName = "Spinicon_Idle";
                                spBtnSpinIcon.transform.localScale = v3BtnSpinIconLocalScale;
                            }
                            break;
                        case E_SpinStatus.eStop:
                            if ( null != btnMessage )
                            {
                                btnMessage.functionName = "OnStopClicked";
                            }
                            if (spBtnSpinIcon)
							{
								spBtnSpinIcon.spriteName = "Stopicon_Idle";
								// The stop icon has its own scale field, so switching between spin
								// and stop also restores the matching size.
								spBtnSpinIcon.transform.localScale = v3BtnStopIconLocalScale;
							}
                            break;
                    }
                }
                else
                {
                    if ( null != btnMessage )
                    {
                        // An empty handler name leaves the button with no message target while it
                        // is disabled.
                        btnMessage.functionName = string.Empty;
                    }
                }
                imBtnSpin.isEnabled = isEnable;
            }
        }
        /// <summary>
        /// The auto-spin popup is hidden on every call, before any status check.
        /// </summary>
        protected override void SetIsBtnAutoEnable( bool isEnable )
        {
            CommonTools.SetActive( objAutoSpinPopup, false );

            if ( M_MachineStatus == E_MachineStatus.eBase )
            {
                // A positive counter means auto-spin is running: the frame icon is shown and the
                // label displays the spins left, for example 5. Zero or below shows the autoplay
                // icon and hides the label.
                if ( iAutoBetCounter > 0 )
                {
                    if ( null != spBtnAutoIcon )
                    {
                        spBtnAutoIcon.spriteName = "Frame_idle";
						spBtnAutoIcon.transform.localScale = v3BtnAutoStopIconLocalScale;
                    }
                    if ( null != labelAutoSpinCounter )
                    {
                        CommonTools.SetActive( labelAutoSpinCounter, true );
                        labelAutoSpinCounter.text = iAutoBetCounter.ToString();
                    }
                }
                else
                {
                    if ( null != spBtnAutoIcon )
                    {
                        spBtnAutoIcon.spriteName = "Autoplayicon_idle";
						spBtnAutoIcon.transform.localScale = v3BtnAutoIconLocalScale;
                    }
                    if ( null != labelAutoSpinCounter )
                    {
                        CommonTools.SetActive( labelAutoSpinCounter, false );
                    }
                }
                CommonTools.SetButtonEnable( imBtnAutoSpin, isEnable );
            }
            else
            {
                // Outside base status, isEnable is ignored and the button is always disabled.
                CommonTools.SetActive( labelAutoSpinCounter, false );
                CommonTools.SetButtonEnable( imBtnAutoSpin, false );
            }
        }
        #endregion
    }
}
