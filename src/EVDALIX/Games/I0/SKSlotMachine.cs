/*
 * Extends the base slot machine to drive a top area, where a logo and a localized message label
 * take turns, plus a reel background, reel anticipation data and win presentation for base and
 * free spins. SetFreeSpinBonusData fills skFreeSpinProperties and freeSpinBonus with the same
 * object. Later free-spin steps read SpinSummaries[M_iFreeSpinsPlayed - 1], the round just played,
 * so that counter must be at least 1 by then. OnReelSpinFinished sets state and balance and starts
 * the win cycle, and StartLineWin then feeds the wins in. Several methods cast reelPlayer to
 * SKSlotMachineReelPlayer, so the assigned player must be that type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Genesis;
using Genesis.M4;

using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.Presentation.Wincycle;

using Genesis.Presentation.Reels.Events;
using Genesis.Audio;
using EVDALIX.DataPool;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I004/SlotMachine")]
	public class SKSlotMachine : SlotMachine
	{
		/// <summary>
		/// The logo and the label share the top area: the show methods disable the logo and enable
		/// the label, and HideTopMessage does the reverse. Either may be unassigned, so every
		/// access checks for null.
		/// </summary>
		[SerializeField]
		private UISprite LogoTop;
		[SerializeField]
		private UILabel labelTopMessage;
		/// <summary>
		/// Hidden in Awake and shown again after Startup, so it only appears once base start-up has
		/// run.
		/// </summary>
		[SerializeField]
		private GameObject SKReelBackground;

		/// <summary>
		/// Holds the same object as freeSpinBonus, typed as SK properties so that the no-win path
		/// and StartLineWin can read WildMultiplers from its summaries.
		/// </summary>
		SKFreeSpinProperties skFreeSpinProperties;

		protected override void Awake()
		{
			lock(typeof(SKSlotMachine))
			{
				base.Awake();
				if(( SKReelBackground != null ))
				{
					SKReelBackground.SetActive(false);
				}
			}
		}
		
		protected override string GameInitName { get { return "SAVANAH_KING_96_M4"; } }
		
		protected override void Startup()
		{
			base.Startup();
			if(( SKReelBackground != null ))
			{
				SKReelBackground.SetActive(true);
			}
		}
		
		#region FreeSpin
		protected override void SetFreeSpinBonusData()
		{
			// Only the first BonusData entry is parsed, and InitProperties runs before the object
			// is exposed as freeSpinBonus.
			skFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<SKFreeSpinProperties>();
			skFreeSpinProperties.InitProperties();
			freeSpinBonus = skFreeSpinProperties;
		}
		
		protected override void MakeFreeSpinReady()
		{
			base.MakeFreeSpinReady();
		}
	
		protected override void MakeBaseGameReady()
		{
			// The top area is reset to the logo before the base game setup runs.
			HideTopMessage();
			base.MakeBaseGameReady();
		}
		#endregion
		
		/// <summary>
		/// The list holds reel indexes and is sorted ascending. Each in-range index gets a sound
		/// flag and an anticipation behaviour whose multiplier is its position plus one, so later
		/// reels wait longer. With {4,3} on five columns: reel 3 gets multiplier 1, reel 4 gets
		/// multiplier 2, and sound flags are set on reels 2, 3 and 4.
		/// </summary>
		protected override void ApplyAnticipationBehaviours(List<int> lnAnticipation)
	    {
	        bool[] bPlaysoundAtIndex = new bool[reelPlayer.Reels.Columns];
			bool[] bFreezReel = new bool[reelPlayer.Reels.Columns];
	        lnAnticipation.Sort();
	        byte bReelIndex = 0;
			for(bReelIndex = 0; bReelIndex < bPlaysoundAtIndex.Length; bReelIndex++)
			{
				bPlaysoundAtIndex[bReelIndex] = false;
				bFreezReel[bReelIndex] = false;
			}
			
	        for (bReelIndex = 0; bReelIndex < lnAnticipation.Count; bReelIndex++)
	        {
	            // Sorting puts out-of-range indexes last, so skipping them never shifts the
	            // multipliers of valid reels.
	            if (lnAnticipation[bReelIndex] < bPlaysoundAtIndex.Length)
	            {
	                bPlaysoundAtIndex[lnAnticipation[bReelIndex]] = true;
	                ApplyBaseAnticipationHelper(ReelPlayer.Reels, lnAnticipation[bReelIndex], bReelIndex + 1);
	            }
	        }
	        if (lnAnticipation.Count > 0)
	        {
	            // The reel just before the first anticipated reel is also flagged for sound; when
	            // that first reel is reel 0 there is no earlier reel, and the bounds check skips
	            // it.
	            if (( ( lnAnticipation[0] - 1 >= 0 )
	                && ( lnAnticipation[0] - 1 < bPlaysoundAtIndex.Length )))
	            {
	                bPlaysoundAtIndex[lnAnticipation[0] - 1] = true;
	            }

	            if (M_bIsFreeSpin)
	            {
	                // Per reel, the freeze flag is true when that reel of the round just played
	                // shows a SCATTER symbol.
	                for (bReelIndex = 0; bReelIndex < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels.Length; bReelIndex++)
	                {
						bFreezReel[bReelIndex] = CheckIsNeedScatterSound(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels[bReelIndex]);
	                }
	            }
	            else
	            {
					for (bReelIndex = 0; bReelIndex < lastSpinResult.SpinResult.Reels.Length; bReelIndex++)
	                {
						bFreezReel[bReelIndex] = CheckIsNeedScatterSound(lastSpinResult.SpinResult.Reels[bReelIndex]);
	                }			
	            }
	        }
			// The freeze flags go in as the first argument and the sound flags as the second.
			SKSlotMachineReelPlayer reelPlayer0 = (SKSlotMachineReelPlayer)reelPlayer;
			reelPlayer0.SetAnticipationReelData(bFreezReel, bPlaysoundAtIndex);
	    }
	    
		/// <summary>
		/// Returns on the first symbol whose name equals "SCATTER" exactly (case-sensitive), and
		/// false for a reel with no symbols.
		/// </summary>
		bool CheckIsNeedScatterSound(Genesis.M4.BusinessLogic.Reel r)
		{
			for (byte i = 0; i < r.Symbols.Length; i++)
			{
				if(r.Symbols[i].Symbol.Equals("SCATTER"))
				{
					return true;
				}
			}
			return false;
		}

		protected override void ApplyBaseAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier)
		{
			// Returns silently on a null set or an index past the reels; StopDelays and SpinSpeeds
			// are indexed without a check of their own, so they must be at least as long as Reels.
			if((null == reels) || (reels.Reels == null || reels.Reels.Count <= nReelIndex))
			{
				return;
			}

			Genesis.Presentation.Reels.Reel reel = reels.Reels[nReelIndex];
			// For example, a base delay of 0.5 with multiplier 2 and 1.0 per reel gives 2.5; the
			// scroll speed is the reel's own speed scaled by AnticipationSpeed.
			float stopDelay = reels.StopDelays[nReelIndex] + nMultiplier * AnticipationTimePerReel;
			
			AnticipationBehaviour behaviour = reel.AddBehaviour<AnticipationBehaviour>();
			behaviour.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
			behaviour.NewStopDelay = stopDelay;
		}
		
		#region FreeSpin
		protected override void DoFreeSpinLogic()
		{
			HideTopMessage();
			base.DoFreeSpinLogic();
		}
		
		
		protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
		{
			// Unsubscribing first makes the handler run once per spin.
			reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;

			bool bIsRetrigger = false;
			long totalWin = 0;
			if (M_bIsFreeSpin)
			{
				M_State = EState.eFreeSpinWinPresentation;
				totalWin = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
				bIsRetrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;
				if (UISlotMachine != null)
				{
					// Shows remaining over remaining plus played: 7 left after 3 played gives
					// "7/10".
					UISlotMachine.SetFreeSpinCounter("" + M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed));
				}
				CheckFiveOfKind(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].LineWins);
			}
			else
			{
				M_State = EState.eWinPresentation;
				totalWin = lastSpinResult.SpinResult.TotalWin;
				if (lastSpinResult.SpinResult.Bonus != null)
				{
					// Bonus winnings are removed so the base win cycle shows only its own part:
					// TotalWin 500 with bonus 300 leaves 200. The flag forces the win path even
					// when that part is 0.
					totalWin -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
					bIsRetrigger = true;
					if (UISlotMachine != null)
					{
						UISlotMachine.SetIsBtnSpinEnable(false);
					}

					ShowFreeSpinMessage();
				}
				else if (UISlotMachine != null)
				{
					UISlotMachine.SetPlayerCanSpin(false);
				}
			}

			if (totalWin > 0 || bIsRetrigger)
			{
				// The handler is attached before the cycle starts, so its completion is not
				// missed.
				reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
				StartWinCycle(totalWin, TotalBetMoney);
				StartCoroutine(OnResultWin(0f, totalWin, false));
				
				if (M_bIsFreeSpin)
				{
					if (bIsRetrigger)
					{
						ShowRetriggrtMessage();
					}
					
					// Free-spin winnings are added back one round at a time: balance 1000, bonus
					// wins 300, rounds won 50 and 100 gives 850.
					long lCurrentBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
					long lFreeSpinMoney=0;
					for (int i = 0; i < M_iFreeSpinsPlayed; ++i)
					{
						lFreeSpinMoney += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
					}
					lCurrentBalance += lFreeSpinMoney;
					MyInfo.Instance.Balance = lCurrentBalance;
					
					if (UISlotMachine != null)
					{
						UISlotMachine.SetBounsCurrentWin(lFreeSpinMoney.ToString());
						// With no free spins left, the spin button is disabled instead of
						// re-enabled.
						if (M_lFreeSpinCount > 0)
						{
							UISlotMachine.SetPlayerCanSpin(true);
						}
						else
						{
							UISlotMachine.SetIsBtnSpinEnable(false);
						}
					}
				}
				else
				{
					// In the base game, bonus wins are left out of the balance here; the free-spin
					// rounds add them back.
					MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;

					CheckFiveOfKind(lastSpinResult.SpinResult.ReelWins);
				}
			}
			else
			{
				// No win: during free spins, wild multipliers are still sent to the reels even
				// though nothing pays.
				// The no-win path pauses before the next free spin, as the base machine's does.
				if (PlayFreeSpin(true))
				{
					if (UISlotMachine != null)
					{
						if (M_lFreeSpinCount > 0)
						{
							UISlotMachine.SetPlayerCanSpin(true);
						}
						else
						{
							UISlotMachine.SetIsBtnSpinEnable(false);
						}
					}
					SKSlotMachineReelPlayer reelPlayer0 = (SKSlotMachineReelPlayer)reelPlayer;
					SKSpinSummary summary = skFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1];
					if (summary.WildMultiplers != null && summary.WildMultiplers.Length > 0)
					{
						reelPlayer0.SetBonusWildWithoutWin(summary.WildMultiplers);
					}
				}
				else 
				{
					// With no win and no further free spin, the full server balance is shown.
					MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
					if (M_bIsFreeSpin)
					{
						if (UISlotMachine != null)
						{
							UISlotMachine.SetIsBtnSpinEnable(false);
						}
						SKSlotMachineReelPlayer reelPlayer0 = (SKSlotMachineReelPlayer)reelPlayer;
						SKSpinSummary summary = skFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1];
						if (summary.WildMultiplers != null && summary.WildMultiplers.Length > 0)
						{
							reelPlayer0.SetBonusWildWithoutWin(summary.WildMultiplers);
						}
						// Invoke looks the method up by name, so renaming StopFreeSpins breaks
						// this call without any compile error.
						Invoke("StopFreeSpins", 0.8f);
					}
					else if (!PlayAutoSpin())
					{
						// When no auto spin starts, the machine returns to betting.
						M_State = EState.eBet;

						if (UISlotMachine != null)
						{
							UISlotMachine.SetPlayerCanSpin(false);
						}
					}
				}
			}
		}
		#endregion

		private void CheckFiveOfKind(PaylineData[] lineWin)
		{
			// Replaces the logo with the localized five-of-a-kind label when the base check
			// reports a match.
			if (CheckIfShowFiveOfKind(lineWin) == true)
			{
				if (LogoTop != null)
				{
					LogoTop.enabled = false;
				}

				if (labelTopMessage != null)
				{
					labelTopMessage.text = LocalizationSystem.Instance.Localize("SLOT.I0.FiveOfKind");
					labelTopMessage.enabled = true;
				}
			}
		}

		protected override void StartLineWin()
		{
			// Free-spin wins, including that round's wild multipliers, go through the SK win
			// cycle; base wins use the base SetWins. In both cases the wins are set before
			// StartWincycle.
			if (M_bIsFreeSpin)
			{
				SKSlotMachineReelPlayer reelPlayer0 = (SKSlotMachineReelPlayer)reelPlayer;
				SKSpinSummary summary = skFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1];
				reelPlayer0.SetBonusWin(summary.LineWins, summary.ScatterWins, summary.WildMultiplers);
			}
			else
			{
				ReelPlayer.WinCycle.SetWins(lastSpinResult.SpinResult.ReelWins, lastSpinResult.SpinResult.ScatterWins);
			}			
			
			ReelPlayer.WinCycle.StartWincycle();
		}
		
		private void HideTopMessage()
		{
			if (LogoTop != null)
			{
				if (!LogoTop.enabled)
				{
					LogoTop.enabled = true;
				}
			}

			if (labelTopMessage != null)
			{
				labelTopMessage.enabled = false;
			}
		}

		private void ShowFreeSpinMessage()
		{
			if (LogoTop != null)
			{
				if (LogoTop.enabled)
				{
					LogoTop.enabled = false;
				}
			}

			if (labelTopMessage != null)
			{
				// The bonus and retrigger texts both end in "!" after the localized string.
				labelTopMessage.text = LocalizationSystem.Instance.Localize("SLOT.I0.UI.Bonus") + "!";
				labelTopMessage.enabled = true;
			}
		}

		private void ShowRetriggrtMessage()
		{
			if (LogoTop != null)
			{
				if (LogoTop.enabled)
				{
					LogoTop.enabled = false;
				}
			}
			
			if (labelTopMessage != null)
			{
				labelTopMessage.text = LocalizationSystem.Instance.Localize("SLOT.I0.UI.Retrigger") + "!";
				labelTopMessage.enabled = true;
			}
		}

		public override void OnClickSpin()
		{
			// The top area is set before the base spin starts: the bonus text during free spins
			// and the logo otherwise.
			if (M_bIsFreeSpin)
			{
				ShowFreeSpinMessage();
			}
			else
			{
				HideTopMessage();
			}

			base.OnClickSpin();
		}
	}
}
