/*
 * Drives one pickable item of the bonus round: its button, a select animation and a money or
 * multiplier result panel. The owning round enables and disables the button, matches clicks
 * through IsYourButton and calls ShowResult. ShowResult fills the label, starts a coroutine that
 * shows the panels one after another, and returns how long the reveal lasts so the caller can wait
 * for it. The selected flag makes an item reveal only once until Reset clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using EVDALIX;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineD0;

namespace EVDALIX.Games.D0
{
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/BonusShot Item")]
    public class SlotBonusShotItem : UIBaseWidget
	{
		[SerializeField]
		protected UIButton			clickButton			= null;
		[SerializeField]
		protected GameObject		selectContainer		= null;
		[SerializeField]
		protected GameObject		moneyContainer		= null;
		[SerializeField]
		protected UILabel			moneyLabel			= null;
		[SerializeField]
		protected GameObject		multipleContainer	= null;
		[SerializeField]
		protected UILabel			multipleLabel		= null;
		[SerializeField]
		protected KeyCode[]			shortCut			= null;
		
		/// <summary>
		/// Set by either Update method; while it is true, ShowResult returns 0 and does nothing.
		/// </summary>
		protected bool	selected	= false;
		
		/// <summary>
		/// Length of the default clip on selectContainer, or 0 if it has no Animation; it is added
		/// to the reveal time when the select step is shown.
		/// </summary>
		protected float	selectAnimationTime	= 0f;
		
		protected override void Awake()
		{
			base.Awake();
			
			if (clickButton == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Click Button] must not be empty");
			}
			if (selectContainer == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Select Container] must not be empty");
			}
			if (moneyContainer == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Money Container] must not be empty");
			}
			if (multipleContainer == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Multiple Container] must not be empty");
			}
			if (moneyLabel == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Money Sprite Text] must not be empty");
			}
			if (multipleLabel == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Multiple Sprite Text] must not be empty");
			}
			
			Animation animation = selectContainer.GetComponent<Animation>();
			if (animation != null)
			{
				selectAnimationTime = animation.clip.length;
			}
		}
		
		protected SlotMachine Machine
		{
			get
			{
				return GameMain.Instance as SlotMachine;
			}
		}
		
		public void Reset()
		{
			CommonTools.SetActive(clickButton, true);
			CommonTools.SetActive(selectContainer, false);
			CommonTools.SetActive(moneyContainer, false);
			CommonTools.SetActive(multipleContainer, false);
			CommonTools.SetButtonEnable(clickButton, true);
			selected = false;
		}
		
		public bool ShortCut
		{
			get
			{
				// True only in the frame in which any configured key is released.
				if (shortCut != null)
				{
					foreach(var key in shortCut)
					{
						if (Input.GetKeyUp(key))
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		
		public UIButton Button
		{
			get
			{
				return clickButton;
			}
		}
		
		public bool EnableButton
		{
			get
			{
				return clickButton.isEnabled;
			}
			set
			{
				clickButton.isEnabled = value;
			}
		}
		
		public bool IsYourButton(UIButton button)
		{
			return clickButton == button;
		}
		
		public void ShowButton(bool show)
		{
			CommonTools.SetActive(clickButton, show);
		}
		
		public float ShowResult(SlotMachineD0_BonusItem item, bool showSelect = true)
		{
			// An item that was already revealed returns 0, so the final show-all pass skips it and
			// adds no wait.
			if (selected)
				return 0f;
			switch (item.Type)
			{
			case SlotMachineD0_BonusItem.Content.Money:
				return UpdateRewardMoney(item.Reward, showSelect);
			case SlotMachineD0_BonusItem.Content.Multiple:
				return UpdateRewardMultiple(item.Reward, showSelect);
			}
			return 0f;
		}
		
		public float UpdateRewardMoney(long reward, bool showSelect)
		{
			selected = true;
			// reward is in hundredths of the bet: a bet of 500 with reward 50 shows 250.
			moneyLabel.text = CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * (reward / 100f)), MoneyCurrency.None, MoneyType.Normal, true, false, true, true);
			Coroutine co = StartCoroutine(OnUpdateRewardMoney(showSelect));
			// The clip length of the money panel, or 2 seconds if it has none, plus the select
			// animation when that step is shown.
			float ratio = moneyContainer.GetComponent<Animation>() != null && moneyContainer.GetComponent<Animation>().clip != null ? moneyContainer.GetComponent<Animation>().clip.length : 2f;
			float time = showSelect ? selectAnimationTime : 0f;
			return ratio + time;
		}
		
		protected IEnumerator OnUpdateRewardMoney(bool showSelect)
		{
			if (showSelect)
			{
				CommonTools.SetActive(selectContainer, true);
				yield return new WaitForSeconds(selectAnimationTime);
			}
			CommonTools.SetActive(moneyContainer, true);
			yield return null;
			
			// The button is hidden only 9 seconds after the panel appears, which is well after the
			// duration that was returned.
			yield return new WaitForSeconds(9f); // Animation
			ShowButton(false);
			
			yield return null;
		}
		
		public float UpdateRewardMultiple(long reward, bool showSelect)
		{
			selected = true;
			// Hundredths shown as a factor: 250 becomes "x2.5".
			multipleLabel.text = "x" + (reward / 100f);
			Coroutine co = StartCoroutine(OnUpdateRewardMultiple(showSelect));
			float ratio = multipleContainer.GetComponent<Animation>() != null && multipleContainer.GetComponent<Animation>().clip != null ? multipleContainer.GetComponent<Animation>().clip.length : 2f;
			float time = showSelect ? selectAnimationTime : 0f;
			return ratio + time;
		}
		
		protected IEnumerator OnUpdateRewardMultiple(bool showSelect)
		{
			if (showSelect)
			{
				CommonTools.SetActive(selectContainer, true);
				yield return new WaitForSeconds(selectAnimationTime);
			}
			CommonTools.SetActive(multipleContainer, true);
			yield return null;
			
			yield return new WaitForSeconds(9f); // Animation
			ShowButton(false);
			
			yield return null;
		}
	}
}
