/*
 * Drives the full-screen transition around a slot bonus game. PlaySetup shows the widget, plays
 * the setup and enter clips, swaps the reel view for the bonus view and starts the bonus game.
 * PlaySummary later shows the bonus winnings, picks a win tier with its sound and exit clip, and
 * swaps the reels back. Both coroutines wait by polling the showingFx Animation every frame, and
 * both end through Reset, which clears the hideReels/showReels flags and deactivates the widget.
 * Loot and Multiplier are stored by PlaySummary and rendered by UpdateSummary and UpdateReward.
 */
using unity = UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX;
using EVDALIX.ELTATEC;
using SlotMachineG0 = EVDALIX.ELTATEC.SlotMachineG0;
using EVDALIX.Games;
using EVDALIX.Games.G0;
using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Games.G0
{
	////////////////////////////////////////////////////
	// SlotBonusGameTransition

	[unity.AddComponentMenu("EVDALIX/SLOTS/G0/G000/BonusGame Transition")]
	public class SlotBonusGameTransition : UIBaseWidget
	{
		#region Variables

		// Widgets : Bonus Game
		[unity.SerializeField]
		protected UIMoneySpriteText lootText;
		[unity.SerializeField]
		protected UILabel multiplierText;
		[unity.SerializeField]
		protected unity.GameObject startButton;

		// Animations
		[unity.SerializeField]
		protected unity.Animation showingFx;
		[unity.SerializeField]
		protected unity.Animation characterFx;
		
		// For Reward Sound
		[unity.SerializeField]
		protected List<int> rewardUpdateCount; 

		/// <summary>
		/// Passed as the loop flag when the win-tier sound starts in PlaySummary; that sound is
		/// stopped explicitly once the exit clip ends.
		/// </summary>
		[unity.SerializeField]
		protected bool loopSound = false; 

		// Runtime Variables
		protected bool hideReels = false;
		protected bool showReels = false;

		// Summary
		protected long multiplier = 0L;
		protected long loot = 0L;
		
		#endregion

		#region Tool Methods

		protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		protected SlotSound Sound { get { return UIBaseLayout<SlotSound>.Instance; } }

		protected long Loot { get { return loot; } set { loot = value; } }
		protected long Multiplier { get { return multiplier; } set { multiplier = value; } }	
		/// <summary>
		/// Loot 500 with multiplier 3 gives 1500; this product, not Loot alone, is compared against
		/// the total bet to choose the win tier.
		/// </summary>
		protected long Reward { get { return (Loot * Multiplier); } }

		/* Reward Update Count */
		public int RewardUpdateCount(SlotLogic.WinTableIndex index) 
		{
			// An index below zero or past the end of the list yields 1.
			if((0 > (int)index) || (rewardUpdateCount.Count <= (int)index)) return 1;
			if(null == rewardUpdateCount || rewardUpdateCount.Count <= (int)index) return 100; 
			return (rewardUpdateCount[(int)index]);
		}
		#endregion

		#region Interface Methods

		/* Reset */
		public void Reset()
		{
			hideReels = false;
			showReels = false;

			if(null != startButton) 
			{ 
				CommonTools.SetButtonEnable(startButton, true); 
			}
			if(null != lootText) 
			{ 
				lootText.Reset(); 
			}
			if(null != multiplierText) 
			{ 
				multiplierText.text = string.Empty;
			}

			// The widget is deactivated here, so each coroutine reactivates it before playing
			// anything.
			CommonTools.SetActive(this, false);
		}

		/* Play Setup */
		public virtual IEnumerator PlaySetup(SlotMachine.PlayMode playmode)
		{
			CommonTools.SetActive(this, true);

			// Reel Out
			if(null != showingFx) 
			{ 
				showingFx.Play("BONUS.TRANSITION.Setup"); 
			}
			// Loops until the clip ends; with no showingFx it exits at once. OnPlayNow stopping
			// the animation also ends this wait early.
			while((null != showingFx) && showingFx.isPlaying) { yield return null; }

			// BGM Start
			Machine.PlayBGM(SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameStart);

			// Animation Start
			if(null != showingFx) 
			{ 
				showingFx.Play("BONUS.TRANSITION.Enter"); 
			}
			while((null != showingFx) && showingFx.isPlaying) { yield return null; }
			
			// Hide Reelplayer
			if(false == hideReels) 
			{ 
				// Skipped when TriggerHideReels has already swapped the view.
				OnHideReels(); 
			}
			
			// Play Bonusgame
			Machine.BonusGame.PlayGame(playmode);
			{
				// Only one frame is yielded after PlayGame starts; then the widget resets and
				// hides itself.
				yield return null;
			}

			// Exit
			Reset();

			// Reward After Bonusgame Finish
			if(true == Singleton<QuestInfo>.Instance.IsExceptionUpdate())
			{
				// The flag is cleared before the quest mission update it was holding back is
				// applied.
				Singleton<QuestInfo>.Instance.SetExceptionUpdate(false);
				Singleton<QuestInfo>.Instance.UpdateGameMission();
			}
		}

		/* Show Summary */
		public virtual IEnumerator PlaySummary(long loot, long multiplier, bool jackpot)
		{
			CommonTools.SetActive(this, true);

			Loot = loot;
			Multiplier = multiplier;

			// Message Field			
			bool megaWin = false;
			string exitEvent = string.Empty;
			unity.AudioSource rewardSound = null;

			// The cast gives null when lootText is not a SlotMoneySpriteText, and the EnableFx
			// step is then skipped.
			SlotMoneySpriteText msText = lootText as SlotMoneySpriteText;
			{
				SlotLogic.WinTableIndex wintableIndex = SlotLogic.WinTableIndex.BigWin;
				// Tiers are tested from highest down and the first match wins; mega and super both
				// set megaWin, which turns on the money text effects. With a bet of 1000, a reward
				// of 1500 that meets no tier takes the plain Exit branch, and a reward of 1000 or
				// less takes the else branch.
				if(Logic.IsMegaWin(Machine.TotalBetMoney, Reward))
				{
					megaWin = true;
					exitEvent = "BONUS.TRANSITION.Exit.MegaWin";
					wintableIndex = SlotLogic.WinTableIndex.MegaWin;
					rewardSound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.MegaWinSound.clip, 0.0f, loopSound, false, false, 1.0f, 1.0f);
				}
				else if(Logic.IsSuperWin(Machine.TotalBetMoney, Reward))
				{
					megaWin = true;
					exitEvent = "BONUS.TRANSITION.Exit.SuperWin";
					wintableIndex = SlotLogic.WinTableIndex.SuperWin;
					rewardSound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.SuperWinSound.clip, 0.0f, loopSound, false, false, 1.0f, 1.0f);
				}
				else if(Logic.IsBigWin(Machine.TotalBetMoney, Reward))
				{
					megaWin = false;
					exitEvent = "BONUS.TRANSITION.Exit.BigWin";
					wintableIndex = SlotLogic.WinTableIndex.BigWin;
					rewardSound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.BigWinSound.clip, 0.0f, loopSound, false, false, 1.0f, 1.0f);
				}
				else if(Reward > Machine.TotalBetMoney)
				{
					megaWin = false;
					exitEvent = "BONUS.TRANSITION.Exit";
					wintableIndex = SlotLogic.WinTableIndex.Nothing;
					rewardSound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.BigWinSound.clip, 0.0f, loopSound, false, false, 1.0f, 1.0f);
				}
				else
				{
					// A reward not above the total bet shows no summary: the reels return and the
					// coroutine ends without the quest update at its end.
					OnShowReels();
					Reset();
					yield break;
				}
				
				// Sets how many counting steps the loot text uses for this tier.
				if(null != lootText) { lootText.UpdateCount = RewardUpdateCount(wintableIndex); }
				if(null != msText) { msText.EnableFx = megaWin; }
			}

			// Animation Start
			if(null != showingFx) 
			{ 
				// Jackpot only changes the intro clip; the exit clip still follows the tier.
				showingFx.Play((jackpot == true) ? "BONUS.TRANSITION.Jackpot" : "BONUS.TRANSITION.Summary"); 
			}
			while((null != showingFx) && showingFx.isPlaying) { yield return null; }

			// Update Text Fiels
			if(null != lootText) 
			{ 
				// The check comes after the yield, so at least one frame passes before
				// lootText.IsPlaying is read.
				for(;;)
				{
					yield return null;
					if(false == lootText.IsPlaying) break;
				}
			}

			// Animation Start
			if(null != showingFx) 
			{ 
				showingFx.Play(exitEvent); 
				
				for(;;)
				{
					yield return null;
					if(false == showingFx.isPlaying) break;
				}
			}
			
			// Show Reelplayer
			if(false == showReels) 
			{ 
				OnShowReels(); 
			}
			
			// Reward Sound Stop 
			if(null != rewardSound) 
			{ 
				// Stopped only after the exit clip, so a looping tier sound lasts through the
				// whole summary.
				SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(rewardSound, true); 
			}
			
			// Exit
			Reset();

			// Update Game Mission
			Singleton<QuestInfo>.Instance.UpdateGameMission();

		}

		/* Update the Summary */
		public void UpdateSummary()
		{
			if(null != lootText) { lootText.Money = Loot; }
			// A multiplier of 3 is shown as "3x".
			if(null != multiplierText) { multiplierText.text = Multiplier + "x"; }
		}
		public virtual void UpdateReward()
		{
			// Shows the multiplied Reward as money in the loot text, replacing the plain loot
			// amount.
			if(null != lootText) { lootText.Text = CommonTools.MoneyFormat(Reward, lootText.MoneyCurrency, lootText.MoneyType, true, false, false, true); }
		}

		/* Auto-Play Now */
		public virtual void OnPlayNow()
		{
			// Acts only while the machine is in the bonus-start state; stopping showingFx makes
			// isPlaying false, which ends PlaySetup's wait loops early.
			if(Machine.State == SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameStart)
			{
				if(null != startButton) { CommonTools.SetButtonEnable(startButton, false); }
				if(null != showingFx) { showingFx.Stop(); }
			}
		}
		protected void Update()
		{
			// Space key starts the bonus game auto-play
			if(unity.Input.GetKeyUp(unity.KeyCode.Space))
			{
				OnPlayNow();
			}
		}

		/* Hide Reels */
		protected void OnHideReels()
		{
			// Each Machine part is null-checked on its own, so a missing part does not stop the
			// others from switching.
			hideReels = true;

			if(null != Machine.UISpin) { Machine.UISpin.Show(false); }
			if(null != Machine.ReelPlayer) { Machine.ReelPlayer.Show(false); }
			if(null != Machine.BonusGame) { Machine.BonusGame.Show(true); }
			if(null != Machine.UIBonusGame) { Machine.UIBonusGame.Show(true); }
			
			if(null != characterFx) { characterFx.Play("BONUS.TRANSITION.Start"); }
			Machine.PlayMachineFx(SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameStart);
		}

		/* Show Reels */
		protected void OnShowReels()
		{
			showReels = true;

			if(null != Machine.UISpin) { Machine.UISpin.Show(true); }
			if(null != Machine.ReelPlayer) { Machine.ReelPlayer.Show(true); }
			if(null != Machine.BonusGame) { Machine.BonusGame.Show(false); }
			if(null != Machine.UIBonusGame) { Machine.UIBonusGame.Show(false); }
			
			if(null != characterFx) { characterFx.Play("BONUS.TRANSITION.Result"); }
			// The machine effect for the result state is played together with the character result
			// clip.
			Machine.PlayMachineFx(SlotMachineG0.SlotMachineG0State.SMG0S_BonusGameResult);
		}

		/* Hide Reels - Delayed One Frame */
		protected virtual IEnumerator HideReels()
		{
			// Update On The Next Frame
			{
				// Defers the swap to the end of the current frame.
				yield return new unity.WaitForEndOfFrame();
			}
			
			// Hide Reels
			OnHideReels();
		}

		/* Show Reels - Delayed One Frame */
		protected virtual IEnumerator ShowReels()
		{
			// Update On The Next Frame
			{
				yield return new unity.WaitForEndOfFrame();
			}
			
			// Show Reels
			OnShowReels();
		}

		#endregion
	
		#region Unity Event Handlers
		
		public virtual void PlaySoundFX(unity.AudioClip sound)
		{
			// Plays without looping; the returned source is not kept, so it cannot be stopped from
			// here.
			unity.AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(sound, 0.0f, false, false, false, 1.0f, 1.0f);
		}
		public virtual void TriggerCharacterAnimation(string clip)
		{
			if(null != characterFx)
			{
				characterFx.Play(clip);
			}
		}
		public virtual void TriggerHideReels()
		{
			// The deferred swap sets hideReels, so PlaySetup then skips its own swap.
			StartCoroutine(HideReels());
		}
		public virtual void TriggerShowReels()
		{
			StartCoroutine(ShowReels());
		}
		public virtual void TriggerPlaySound(unity.AudioClip sound)
		{
			PlaySoundFX(sound);
		}
		
		#endregion
	}
}
