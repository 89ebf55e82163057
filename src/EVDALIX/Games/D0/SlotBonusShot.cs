/*
 * Runs a bonus round in which the player picks reward items until a shot counter reaches zero,
 * with money and multiplier bonuses adding to one payout. PlayGame or OnRestore opens the round
 * and starts a countdown timer. OnClickItem, or a keyboard shortcut seen in Update, sends the
 * chosen index to the server and stops the timer. The OnResult coroutine then reveals items, folds
 * their rewards into the totals and either restarts the timer or closes the round. Reward money
 * and multiplier are stored in hundredths, so 100 means 1x. If the timer runs out, the server is
 * sent -1 instead of an index.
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
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/BonusShot")]
    public class SlotBonusShot : UIBaseWidget
	{
		[SerializeField]
		protected SlotBonusShotItem[]	rewardItems	= null;
		[SerializeField]
		protected Animation				introFx		= null;
		[SerializeField]
		protected UILabel				rewardMoneyLabel	= null;
		[SerializeField]
		protected UILabel				rewardMultipleLabel	= null;
		[SerializeField]
		protected UILabel				totalRewardLabel	= null;
		[SerializeField]
		protected UISprite				counter				= null;
		[SerializeField]
		protected string				counterSpritePrefix	= "character.";
		[SerializeField]
		protected UILabel				counterLabel		= null;
		[SerializeField]
		protected UILabel				totalCountLabel		= null;
		[SerializeField]
		protected SlotUI				timerUI				= null;
		
		/// <summary>
		/// Picks left in this round; the ShotCount setter shows it as text or as a sprite named by
		/// prefix and number.
		/// </summary>
		protected int					shotCount			= 0;
		protected int					totalCount			= 0;
		protected long					rewardMoney			= 0L;
		/// <summary>
		/// Hundredths, like rewardMoney: 100 is 1x and 300 is 3x.
		/// </summary>
		protected int					rewardMultiple		= 1;
		protected long					totalReward			= 0L;
		protected Coroutine				timerCoroutine		= null;
		/// <summary>
		/// Set by OnDisable when a timer was running, so that OnEnable starts it again.
		/// </summary>
		protected bool					restoreTimer		= false;
		
		protected override void Awake()
		{
			base.Awake();
			
			if (rewardItems == null || rewardItems.Length == 0)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Reward Items] must not be empty");
			}
			// Only one of the two counter displays is required; the ShotCount setter uses the
			// label if it is set and the sprite if not.
			if (counter == null)
			{
				if (counterLabel == null)
				{
					Error(MethodBase.GetCurrentMethod().Name + " > [Counter] must not be empty");
				}
			}
		}
		
		protected SlotLogic Logic
		{
			get
			{
				return SlotLogic.Instance;
			}
		}
		
		protected SlotMachine Machine
		{
			get
			{
				return GameMain.Instance as SlotMachine;
			}
		}
		
		protected SlotGRC Server
		{
			get
			{
				return SlotGRC.Instance;
			}
		}
		
		protected int ShotCount
		{
			get
			{
				return shotCount;
			}
			set
			{
				shotCount = value;
				if (counterLabel != null)
				{
					counterLabel.text = shotCount.ToString();
				}
				else
				{
					counter.spriteName = counterSpritePrefix + shotCount;
					counter.MakePixelPerfect();
				}
			}
		}
		
		protected int TotalCount
		{
			get
			{
				return totalCount;
			}
			set
			{
				totalCount = value;
				if (totalCountLabel != null)
				{
					totalCountLabel.text = totalCount.ToString();
				}
			}
		}
		
		protected long RewardMoney
		{
			get
			{
				return rewardMoney;
			}
			set
			{
				rewardMoney = value;
				if (rewardMoneyLabel != null)
				{
					// Shows the bet scaled by the money bonus: with a bet of 500 and rewardMoney
					// 150, the label shows 750.
					rewardMoneyLabel.text = CommonTools.MoneyFormat(Machine.TotalBetMoney * rewardMoney / 100, MoneyCurrency.None, MoneyType.Normal, true, false, true, true);
				}
			}
		}

		protected int RewardMultiple
		{
			get
			{
				return rewardMultiple;
			}
			set
			{
				rewardMultiple = value;
				if (rewardMultipleLabel != null)
				{
					// Integer division, so the label shows whole multiples only: 250 shows as 2.
					rewardMultipleLabel.text = (rewardMultiple / 100).ToString();
				}
			}
		}
		
		protected long TotalReward
		{
			get
			{
				return totalReward;
			}
			set
			{
				totalReward = value;
				if (totalRewardLabel != null)
				{
					totalRewardLabel.text = CommonTools.MoneyFormat(totalReward, MoneyCurrency.None, MoneyType.Normal, true, false, true, true);
				}
			}
		}
		
		public void Reset()
		{
			// The timer coroutine is stopped and cleared before the object is deactivated, so
			// OnDisable does not mark it for restart.
			ShotCount = 0;
			RewardMoney = 100;
			RewardMultiple = 100;
			TotalReward = 0L;
			ResetItems();
			timerUI.Reset();
			if (timerCoroutine != null)
			{
				StopCoroutine(timerCoroutine);
				timerCoroutine = null;
			}
			CommonTools.SetActive(gameObject, false);
		}
		
		public void ResetItems()
		{
			for (int i = 0; i < rewardItems.Length; ++i)
			{
				rewardItems[i].Reset();
			}
		}
		
		public void PlayGame()
		{
			RewardMoney = 100;
			RewardMultiple = 100;
			// With base values of 100 and 100, this makes the starting total equal to the total
			// bet.
			TotalReward = Machine.TotalBetMoney * RewardMoney / 100 * (RewardMultiple / 100);
			CommonTools.SetActive(gameObject, true);
			// A nonzero count means picks are still left from earlier, so only a fresh round asks
			// SlotLogic for the number of shots.
			if (ShotCount == 0)
			{
				ShotCount = (int)Logic.RewardBonusShot();
				TotalCount = ShotCount;
			}
			// The intro clip's length is passed on as extra delay, so the countdown starts only
			// after the intro ends.
			ShowIntro();
			Machine.PlayBGM(SlotMachineD0State.SMD0S_BonusShot);
		}
		
		protected void ShowIntro()
		{
			float length = 0f;
			if (introFx != null)
			{
				if (introFx.GetClip("BONUSSHOT.Open") != null)
				{
					length = introFx["BONUSSHOT.Open"].length;
					introFx.Play("BONUSSHOT.Open");
				}
			}
			StartTimer(length);
		}
		
		protected int FindItemIndexFromButton(UIButton button)
		{
			for (int i = 0; i < rewardItems.Length; ++i)
			{
				if (rewardItems[i].IsYourButton(button))
				{
					return i;
				}
			}
			return -1;
		}
	
		protected void OnClickItem(GameObject button)
		{
			OnClickItem(button.GetComponent<UIButton>());
		}
		
		protected void OnClickItem(UIButton button)
		{
			int index = FindItemIndexFromButton(button);
			
			Assert(index >= 0);
			
			// On the last pick every button is disabled; otherwise only the picked item is
			// disabled and the others stay clickable.
			--ShotCount;
			
			if (ShotCount <= 0)
			{
				for (int i = 0; i < rewardItems.Length; ++i)
				{
					rewardItems[i].EnableButton = false;
				}
			}
			else
			{
				rewardItems[index].EnableButton = false;
			}
			
			// The server's reply is expected to come back through OnResult, which shows what the
			// pick revealed.
			Server.SendToGRC(
				GameAdlGroupID.GAGID_SlotMachineD0,
				TAGID._BonusShotReq_Tag,
				new long[] { (long)index } );
			
			StopTimer();
		}
		
		/// <summary>
		/// Rebuilds a round that was already under way from the server's list of picked items. Each
		/// item is shown without the select animation and its reward is added again, so the totals
		/// match. The timer then restarts with no delay.
		/// </summary>
		public void OnRestore(List<SlotMachineD0_BonusItem> bonusShotSelectedItems, int bonusShotCount)
		{
			if (Machine.AmbientSoundObject != null)
				Machine.AmbientSoundObject.SetActive(false);
            CommonTools.SetActive(gameObject, true);
		    ShotCount = bonusShotCount;
            TotalCount = (int)Logic.RewardBonusShot();
            RewardMoney = 100;
            RewardMultiple = 100;
            
            Machine.PlayBGM(SlotMachineD0State.SMD0S_BonusShot);
            
            for (int i = 0; i < bonusShotSelectedItems.Count; i++)
            {
				SlotMachineD0_BonusItem each = (SlotMachineD0_BonusItem)bonusShotSelectedItems[i];
				rewardItems[each.Index].EnableButton = false;
				rewardItems[each.Index].ShowButton(false);
				rewardItems[each.Index].ShowResult(each, false);
				UpdateReward(each);
			}
			StartTimer(0f);
		}
		
		/// <summary>
		/// Coroutine that shows a server result. With an empty resultItems only the picked item is
		/// revealed. Otherwise resultItems is read by item position, one entry for each rewardItems
		/// slot, and the entries whose Index is -1 are skipped. maxTime is the longest reveal, so
		/// the wait covers every animation.
		/// </summary>
		public IEnumerator OnResult(SlotMachineD0_BonusItem selectedItem, List<SlotMachineD0_BonusItem> resultItems, int bonusShotCount)
		{
			StopTimer();
			PlayItemSound();
			ShotCount = bonusShotCount;
			
			float maxTime = 0;
			if (resultItems.Count == 0)
			{
				maxTime = rewardItems[selectedItem.Index].ShowResult(selectedItem);
			}
			else
			{
				for (int i = 0; i < rewardItems.Length; ++i)
				{
					if (resultItems[i].Index != -1)
					{
						maxTime = Mathf.Max(rewardItems[i].ShowResult(resultItems[i]), maxTime);
					}
				}
			}
			
			yield return new WaitForSeconds(maxTime);
			
			if (resultItems.Count == 0)
			{
				UpdateReward(selectedItem);
			}
			else
			{
				// The fields are reset to 100 directly, so the totals are rebuilt from the full
				// result list and are not added on top of earlier picks.
				rewardMoney = 100;
				rewardMultiple = 100;
				for (int i = 0; i < rewardItems.Length; ++i)
				{
					if (resultItems[i].Index != -1)
					{
						UpdateReward(resultItems[i]);
					}
				}
			}
			
			// No shots left ends the round. The remaining items are revealed together, and items
			// that were already shown return 0 from ShowResult and are not played again. The close
			// clip then plays and control passes to the machine.
			if (bonusShotCount > 0)
			{
				StartTimer();
			}
			else
			{
				
				Assert(resultItems != null);
				Assert(resultItems.Count > 0);
				Machine.ResultBonus.PlayGame(false);
				yield return new WaitForSeconds(1f);
				
				PlayItemSound(true);
				for (int i = 0; i < rewardItems.Length; ++i)
				{
					float time = rewardItems[i].ShowResult(resultItems[i], false);
				}
				yield return new WaitForSeconds(maxTime + 1f);
				if (introFx != null)
				{
					if (introFx.GetClip("BONUSSHOT.Close") != null)
					{
						introFx.Play("BONUSSHOT.Close");
						yield return new WaitForSeconds(introFx.GetClip("BONUSSHOT.Close").length);
					}
				}
				CommonTools.SetActive(gameObject, false);
				Machine.OnResult(SlotMachine.PlayMode.Playing);
			}
		}
		
		protected void UpdateReward(SlotMachineD0_BonusItem item)
		{
			switch (item.Type)
			{
			case SlotMachineD0_BonusItem.Content.Multiple:
				RewardMultiple += item.Reward;
				break;
			case SlotMachineD0_BonusItem.Content.Money:
				RewardMoney += item.Reward;
				break;
			}
			// Example: with a bet of 500, RewardMoney 150 and RewardMultiple 300, the total is
			// 500*150/100 = 750, times 3, which gives 2250.
			TotalReward = Machine.TotalBetMoney * RewardMoney / 100 * (RewardMultiple / 100);
		}
		
		public void PlayItemSound(bool all = false)
		{
			SoundSystem sys = SoundSystem.Instance;
			AudioClip clip = all ? Machine.ItemShowAllSound : Machine.ItemShowSound;
			sys.PlaySoundEFX(clip, 0f);
		}
		
#region Unity
		
		protected void Update()
		{
			// The break allows only one shortcut click per frame.
			foreach(var item in rewardItems)
			{
				if (item.EnableButton == true)
				{
					if (item.ShortCut == true)
					{
						OnClickItem(item.Button.gameObject);
						break;
					}
				}
			}
		}
		
		protected virtual void OnDisable()
		{

            if (timerCoroutine != null)
            {
                restoreTimer = true;
            }

			// StopTimer plays a sound through SoundSystem.Instance, so it runs only while that
			// singleton is active.
			if (SingletonNetwork<SoundSystem>.IsActive)
				StopTimer();
		}
		
		protected virtual void OnEnable()
		{
			if (restoreTimer)
			{
				restoreTimer = false;
				// The restarted timer runs from the start with no delay; it does not continue from
				// where it stopped.
				StartTimer();
			}
		}
		
#endregion
		
		
		
#region Timer
		
		protected void TimeOut()
		{
			Server.SendToGRC(
				GameAdlGroupID.GAGID_SlotMachineD0,
				TAGID._BonusShotReq_Tag,
				new long[] { -1, } );
		}
		
		/// <summary>
		/// The full countdown takes 16.5 seconds plus the delay: 9.5 seconds before the timer
		/// appears, then 0.5, seven ticks one second apart, and a final 0.5 before TimeOut.
		/// </summary>
		protected IEnumerator OnStartTimer(float delay)
		{
			yield return new WaitForSeconds(9.5f + delay);
			
			ShowTimer();
			
			yield return new WaitForSeconds(0.5f);
			
			SoundSystem.Instance.PlaySoundEFX(Machine.TimerTickSound, 0f);
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySoundEFX(Machine.TimerTickSound, 0f);
			
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySoundEFX(Machine.TimerTickSound, 0f);
			
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySoundEFX(Machine.TimerTickSound, 0f);
			
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySoundEFX(Machine.TimerTickSound, 0f);
			
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySoundEFX(Machine.TimerTickSound, 0f);
			
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySoundEFX(Machine.TimerTickSound, 0f);
			
			yield return new WaitForSeconds(0.5f);
			
			TimeOut();
		}
		
		protected void ShowTimer()
		{
			if (timerUI != null)
			{
				timerUI.Show();
				SoundSystem.Instance.PlaySoundEFX(Machine.TimerShowSound, 0f);
			}
		}
		
		protected void StopTimer()
		{
			if (timerCoroutine != null)
			{
				StopCoroutine(timerCoroutine);
				if (timerUI.gameObject.activeSelf)
				{
					timerUI.Hide();
					SoundSystem.Instance.PlaySoundEFX(Machine.TimerHideSound, 0f);
				}
				timerCoroutine = null;
			}
		}
		
		protected void StartTimer(float delay = 0f)
		{
			// Stopping first means only one countdown coroutine is running at a time.
			StopTimer();
			timerCoroutine = StartCoroutine(OnStartTimer(delay));
		}
		
#endregion
	}
}
