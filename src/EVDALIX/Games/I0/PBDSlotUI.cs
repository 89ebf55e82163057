/*
 * Sets the look and behaviour of the spin and auto-spin buttons for the current state. The spin
 * button switches between a spin face and a stop face, each with its own click handler. The auto
 * button switches between an autoplay face and a stop face that shows the remaining auto-spin
 * count. Both methods override base hooks and read state held by the base class
 * (eCurrentSpinStatus, M_MachineStatus, iAutoBetCounter). They only change how the buttons look
 * and respond.
 */
using EVDALIX.Tools;
using UnityEngine;


namespace EVDALIX.Games.I0
{


	public class PBDSlotUI : SlotUI
	{
		public PBDSlotUI(): base() {}
		/// <summary>
		/// When enabling, the handler name and sprite set follow eCurrentSpinStatus, and any other
		/// status leaves both unchanged. The four button sprites are swapped only when
		/// spBtnSpinIcon exists, so without an icon the button keeps its previous face.
		/// </summary>
		protected override void SetBtnSpinEnable(bool isEnable)
		{
			if (imBtnSpin != null)
			{
				// Call button.
				UIButtonMessage oBtnSpin = imBtnSpin.GetComponent<UIButtonMessage>();

				if (isEnable)
				{
					switch (eCurrentSpinStatus)
					{
						case E_SpinStatus.eSpin:
							if (oBtnSpin != null)
							{
								oBtnSpin.functionName = "OnSpinClicked";
							}

							if (spBtnSpinIcon != null)
							{
								spBtnSpinIcon.spriteName = "Spin_Icon";
								spBtnSpinIcon.transform.localScale = v3BtnSpinIconLocalScale;
								imBtnSpin.normalSprite = "Spin_Idle";
								imBtnSpin.hoverSprite = "Spin_Over";
								imBtnSpin.pressedSprite = "Spin_Press";
								imBtnSpin.disabledSprite = "Spin_Disable";
							}
						break;
						case E_SpinStatus.eStop:
							if (oBtnSpin != null)
							{
								oBtnSpin.functionName = "OnStopClicked";
							}

							if (spBtnSpinIcon)
							{
                                spBtnSpinIcon.spriteName = "Stop_Icon";
                                spBtnSpinIcon.transform.localScale = v3BtnStopIconLocalScale;
								imBtnSpin.normalSprite = "Stop_Idle";
								imBtnSpin.hoverSprite = "Stop_Over";
								imBtnSpin.pressedSprite = "Stop_Press";
								imBtnSpin.disabledSprite = "Stop_Disable";
							}
						break;
					}
				}
				else
				{
					if (oBtnSpin != null)
					{
						// Clearing the handler name leaves the button with no message to send
						// while it is disabled.
						oBtnSpin.functionName = string.Empty;
					}
				}

				imBtnSpin.isEnabled = isEnable;
			}
		}
		/// <summary>
		/// The popup is hidden on every call. Only in the base machine state does the button follow
		/// isEnable; in any other state it is forced off and the counter label is hidden. Example:
		/// with iAutoBetCounter at 5 in the base state, the button shows the stop-auto icon, a
		/// label reading 5 and the Frame sprites.
		/// </summary>
		protected override void SetIsBtnAutoEnable(bool isEnable)
		{
			CommonTools.SetActive(objAutoSpinPopup, false);

			if (M_MachineStatus == E_MachineStatus.eBase)
			{
				if (iAutoBetCounter > 0)
				{
					if (spBtnAutoIcon != null)
					{
						// Deal Logic with small size icon.
                        spBtnAutoIcon.spriteName = "UI_AutospinStopBoxIcon_Idle";
                        spBtnAutoIcon.transform.localScale = v3BtnAutoStopIconLocalScale;
					}
						
					// To keep the update label in the latest state.
					if (labelAutoSpinCounter != null)
					{
						// Deal Logic with small size Auto label.
						CommonTools.SetActive(labelAutoSpinCounter, true);
						labelAutoSpinCounter.text = iAutoBetCounter.ToString();

					}

					imBtnAutoSpin.normalSprite = "Frame_Idle";
					imBtnAutoSpin.hoverSprite = "Frame_Over";
					imBtnAutoSpin.pressedSprite = "Frame_Press";
					imBtnAutoSpin.disabledSprite = "Frame_Disable";
				}
				else
				{
					if (spBtnAutoIcon != null)
					{
						// Deal Logic with small size icon.
                        spBtnAutoIcon.spriteName = "UI_AutoplayIcon_Idle";
                        spBtnAutoIcon.transform.localScale = v3BtnAutoIconLocalScale;
					}
						
					if (labelAutoSpinCounter != null)
					{
						// Deal Logic with small size Auto label.
						CommonTools.SetActive(labelAutoSpinCounter, false);
					}

					imBtnAutoSpin.normalSprite = "Autoplay_Idle";
					imBtnAutoSpin.hoverSprite = "Autoplay_Over";
					imBtnAutoSpin.pressedSprite = "Autoplay_Press";
					imBtnAutoSpin.disabledSprite = "Autoplay_Disable";
				}

				CommonTools.SetButtonEnable(imBtnAutoSpin, isEnable);
			}
			else
			{
				// Deal Logic with small size Auto label.
				CommonTools.SetActive(labelAutoSpinCounter, false);

				CommonTools.SetButtonEnable(imBtnAutoSpin, false);
			}
		}
	}

}
