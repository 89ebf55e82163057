/*
 * Restyles the spin and autospin buttons for this slot. The spin button switches between a spin
 * face and a stop face according to eCurrentSpinStatus, which also changes the handler name its
 * UIButtonMessage sends and the size of the icon's collider. The autospin button shows a stop face
 * with a remaining-count label while autospins are left and the autoplay face otherwise. Outside
 * the base game it is forced off.
 */
using EVDALIX.Games.I0.I014;
using EVDALIX.Tools;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	public class BSDSlotUI : SlotUI
	{
		/// <summary>
		/// Used as the stop icon's BoxCollider size, not as a transform scale; the spin face resets
		/// the collider size to one.
		/// </summary>
		private Vector3 stopIconScale = new Vector3(2.8f,2.0f, 0f);			

		protected override void SetBtnSpinEnable(bool isEnable)
		{
			if (imBtnSpin != null) {
				UIButtonMessage m_oBtnMsg = imBtnSpin.GetComponent<UIButtonMessage>();

				// For statuses other than eSpin and eStop, the sprites and handler stay as they
				// were, but isEnabled is still set below.
				if (isEnable) {
					switch (eCurrentSpinStatus) {
						case E_SpinStatus.eSpin:
							if (m_oBtnMsg != null) {
								m_oBtnMsg.functionName = "OnSpinClicked";
							}
							if (spBtnSpinIcon != null) {
								imBtnSpin.normalSprite = "Spin_Icon";
								imBtnSpin.hoverSprite = "Spin_Button_Over";
								imBtnSpin.pressedSprite = "Spin_Button_Press";
								imBtnSpin.disabledSprite = "Spin_Button_Disabled";
								spBtnSpinIcon.spriteName = "Spin_Icon";
								spBtnSpinIcon.gameObject.GetComponent<BoxCollider>().size = Vector3.one;
								spBtnSpinIcon.transform.localScale = v3BtnSpinIconLocalScale;
							}
							break;
						case E_SpinStatus.eStop:
							if (m_oBtnMsg != null) {
								m_oBtnMsg.functionName = "OnStopClicked";
							}
							if (spBtnSpinIcon) {
								imBtnSpin.normalSprite = "Stop_Icon";
								imBtnSpin.hoverSprite = "Stop_Icon";
								imBtnSpin.pressedSprite = "Stop_Icon";
								imBtnSpin.disabledSprite = "Stop_Icon_Disabled";
								spBtnSpinIcon.spriteName = "Stop_Icon";
								spBtnSpinIcon.gameObject.GetComponent<BoxCollider>().size = stopIconScale;
								spBtnSpinIcon.transform.localScale = v3BtnStopIconLocalScale;
							}
							break;
					}
				} else {
					// Disabling clears the handler name, so a click sends no message.
					if (m_oBtnMsg != null) {
						m_oBtnMsg.functionName = string.Empty;
					}
				}
				imBtnSpin.isEnabled = isEnable;
			}
		}

		protected override void SetIsBtnAutoEnable(bool isEnable)
		{
			// The autospin popup is hidden on every call, whatever the machine status.
			CommonTools.SetActive(objAutoSpinPopup, false);

			switch (M_MachineStatus) {
				case E_MachineStatus.eBase:
					// A positive counter means autospins are running: the button becomes a stop
					// control and the label shows the count, so 7 remaining shows 7.
					if (iAutoBetCounter > 0) {
		   
						if (spBtnAutoIcon != null) {
							imBtnAutoSpin.normalSprite = "UI_AutospinStopBoxIcon_Idle";
							imBtnAutoSpin.hoverSprite = "UI_AutospinStopBoxIcon_Idle";
							imBtnAutoSpin.pressedSprite = "UI_AutospinStopBoxIcon_Idle";
							imBtnAutoSpin.disabledSprite = "UI_AutospinStopBoxIcon_Idle";
							spBtnAutoIcon.spriteName = "UI_AutospinStopBoxIcon_Idle";
							spBtnAutoIcon.transform.localScale = v3BtnAutoStopIconLocalScale;
						}
						if (labelAutoSpinCounter != null) {
							CommonTools.SetActive(labelAutoSpinCounter, true);
							labelAutoSpinCounter.text = iAutoBetCounter.ToString();
						}
					} else {
						if (spBtnAutoIcon != null) {
							imBtnAutoSpin.normalSprite = "Autoplay_Button";
							imBtnAutoSpin.hoverSprite = "Autoplay_Button_Over";
							imBtnAutoSpin.pressedSprite = "Autoplay_Button_Press";
							imBtnAutoSpin.disabledSprite = "Autoplay_Button_Disabled";
							spBtnAutoIcon.spriteName = "UI_AutoplayIcon_Idle";
							spBtnAutoIcon.transform.localScale = v3BtnAutoIconLocalScale;
						}
						if (labelAutoSpinCounter != null) {
							CommonTools.SetActive(labelAutoSpinCounter, false);
						}
					}

					CommonTools.SetButtonEnable(imBtnAutoSpin, isEnable);
					break;
				// Outside the base game the button stays disabled even when isEnable is true.
				default:
					CommonTools.SetActive(labelAutoSpinCounter, false);
					CommonTools.SetButtonEnable(imBtnAutoSpin, false);
					break;
			}
		}


	}
}
