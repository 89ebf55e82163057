/*
 * Swaps the spin button's artwork between spin and stop sprites according to the current spin
 * status, then lets the base class apply the enabled state.
 */
using UnityEngine;



namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/UI")]
    public  class JQSlotUI :  SlotUI
    {
        UISprite SpSpinBtn;

        public override void SetIsBtnSpinEnable (bool isEnable)
        {
			if(imBtnSpin != null){
			// The UISprite is looked up once and cached for later calls.
			if (SpSpinBtn == null) {
				SpSpinBtn = imBtnSpin.GetComponent<UISprite>();
			}
			
			// Any other status leaves the sprites as they were.
			switch(eCurrentSpinStatus)
			{
			case E_SpinStatus.eSpin:
				SpSpinBtn.spriteName="Spin_Button";
				imBtnSpin.normalSprite="Spin_Button";
				imBtnSpin.pressedSprite="Spin_Button_Press";
				imBtnSpin.hoverSprite="Spin_Button_Press";
				imBtnSpin.disabledSprite="Spin_Button_Disabled";
				break;
			case E_SpinStatus.eStop:
				SpSpinBtn.spriteName="Stop_Button";
				imBtnSpin.normalSprite="Stop_Button";
				imBtnSpin.pressedSprite="Stop_Button";
				imBtnSpin.hoverSprite="Stop_Button";
				imBtnSpin.disabledSprite="Stop_Button_Disabled";
				break;
			}
			}
            // Runs even when there is no button, so the base class always gets the enabled state.
            base.SetIsBtnSpinEnable(isEnable);
        }

    }
}
