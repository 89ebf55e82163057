/*
 * Drives the free-spin dialogs of a slot game. ShowDialogMessage records the status and extra
 * text, fills the localized labels, shows the matching notify object, and fades a bonus panel in
 * or out alongside NotifyFadeIn. Closing the free-spin notify plays a Move animation on the bonus
 * animator and raises OnBonusIntroComplete one second later. The label setters read
 * strAddtionalInfo, so they depend on ShowDialogMessage storing it first.
 */
using Genesis.Audio;
using UnityEngine;
using System;
using EVDALIX.Games.I0.I014;
using System.Collections;
using System.Collections.Generic;

namespace EVDALIX.Games.I0
{
	public class BSDSlotDialogMessage : SlotDialogMessage
	{
		[SerializeField]
		private UIPanel bonusPanel;
		[SerializeField]
		private Animator bonusAnim;
		[SerializeField]
		private Animator bonusResultAnim;

		[SerializeField]
		private UISprite selectSpr;

		public EventHandler<EventArgs> OnBonusIntroComplete;

		//------------------------------------------------
		//	notify animation control
		//------------------------------------------------
		public override void ShowDialogMessage(E_DialogStatus staus, string addtionalInfo)
		{
			// These are stored before the switch because the label setters called below read them.
			// Statuses outside the three cases only update these two fields.
			strAddtionalInfo = addtionalInfo;
			eCurrentStatus = staus;
			switch (staus)
			{
			case E_DialogStatus.GetFreeSpinNotify:
				// Disc out
				bonusAnim.Play("Appear", 0, 0);

				bIsTransitionOk = false;
				SetFreeSpinNotifyLabels();
				FreeSpinNotifiy.SetActive(true); //Set this to false after the dialog is closed
				Coroutine c1 = StartCoroutine("NotifyFadeIn");

				// Fades bonusPanel from 0 to 1 while NotifyFadeIn runs on the notify object.
				StartCoroutine (bonusNotifyFadeIn (true));
				break;
			case E_DialogStatus.FreeSpinResultNotify:
				bIsTransitionOk = false;
				SetFreeSpinResultNotifyLabels();
				FreeSpinWinNotify.SetActive(true);
				Coroutine c2 = StartCoroutine("NotifyFadeIn");

				StartCoroutine (bonusNotifyFadeIn (false));
				bonusResultAnim.Play ("BSDFreeSpinResult", 0, 0);
				break;
			case E_DialogStatus.FreeSpinRetriggerNotify:
				// A retrigger shows the win notify at full alpha with no fade, and it closes
				// itself after three seconds through Invoke.
				bIsTransitionOk = true;
				FreeSpinWinNotify.SetActive(true);
					
				UIPanel panel = FreeSpinWinNotify.GetComponent<UIPanel>();
				if(panel != null)
				{
					panel.alpha = 1.0f;
				}
	
				SetFreeSpinRetriggerNotifyLabels();
				Invoke("CloseDialogMessage", 3.0f);
				break;
			}
		}

		//------------------------------------------------
		protected override void SetFreeSpinResultNotifyLabels()
		{ 
			Transform msgText = FreeSpinWinNotify.transform.Find("MessageLabel");
			if (msgText != null)
			{
				msgText.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FreeSpinsWinTitle")+strAddtionalInfo;
			}
		}

		//------------------------------------------------
		protected override void SetFreeSpinNotifyLabels()
		{ 
			Transform msgText = FreeSpinNotifiy.transform.Find("MessageLabel");
			if (msgText != null)
			{
				// The localized text is used as a format string with strAddtionalInfo as its
				// argument, unlike the result label, which appends it.
				msgText.GetComponentInChildren<UILabel>().text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I014.BonusIntro.2"), strAddtionalInfo);
			}

			Transform titleText = FreeSpinNotifiy.transform.Find("CONGRATULATIONS");
			if (titleText != null)
			{
				titleText.GetComponentInChildren<UILabel> ().text = SingletonNetwork<LocalizationSystem>.Instance.Localize ("SLOT.I014.BonusIntro.1");
			}
		}

		//------------------------------------------------
		public void setSelectedSprite(string sprName)
		{
			this.selectSpr.spriteName = sprName;
        }
			
		//------------------------------------------------
		protected override void OnFreeSpinNotifyClose()
		{
			StartCoroutine(moveBonusIntro());
        }

		//-----------------------------------
		// control bonus panel alpha and bonus anim Y positon
		//-----------------------------------
		private IEnumerator bonusNotifyFadeIn(bool isShow)
		{
			// With no bonusPanel assigned, the coroutine ends at once.
			if (null != bonusPanel)
			{
				if (isShow)
				{
					bonusPanel.alpha = 0;
					var incrementTimer = .2f;
					var incrementTimeData = 0f;
					var fadeAmount = .08f;

					// Steps of 0.08 reach 1 after 13 passes: 12 give about 0.96, and the 13th
					// clamps 1.04 to 1. Each pass waits 0.2 × 0.08 = 0.016 s, about 0.21 s in all.
					// The clamp makes the last alpha exactly 1 and ends the loop.
					while (incrementTimeData < 1)
					{
						incrementTimeData += fadeAmount;

						incrementTimeData = incrementTimeData > 1 ? 1 : incrementTimeData;
						bonusPanel.alpha = incrementTimeData;
						yield return new WaitForSeconds(incrementTimer * fadeAmount);
					}
				}
				else
				{
					var incrementTimer = .5f;
					var incrementTimeData = 1f;
					var fadeAmount = .08f;

					// This takes the same 13 steps downward, but each waits 0.5 × 0.08 = 0.04 s,
					// so the fade-out takes about 0.52 s.
					while (incrementTimeData > 0)
					{
						incrementTimeData -= fadeAmount;
                        
						incrementTimeData = incrementTimeData < 0 ? 0 : incrementTimeData;
						bonusPanel.alpha = incrementTimeData;
						yield return new WaitForSeconds(incrementTimer * fadeAmount);
					}
				}
			}
		}
			
		//-----------------------------------
		private IEnumerator moveBonusIntro()
		{
			bonusAnim.Play ("Move", 0, 0);
			// The wait lets the Move animation play before OnBonusIntroComplete is raised.
			yield return new WaitForSeconds (1.0f);

			toBonusGame();
		}

		//-----------------------------------
		private void toBonusGame()
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// instance.
			EventHandler<EventArgs> handler = OnBonusIntroComplete;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
            }
        }
    }
}
