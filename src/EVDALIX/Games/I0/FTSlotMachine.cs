/*
 * Runs a cascading slot game on top of SlotMachine. DoSpinRequest sends the spin; OnSpinComplete
 * reads the response's bonus data into free-spin and cascade properties and sets the reel stop
 * positions. When the reels finish, a chain of callbacks takes over: WinOrNextRound totals the
 * current round's wins, ShowLineWins runs the win cycle, OnCycleComplete passes to
 * HandleCascadeRound, and each finished cascade loops back to WinOrNextRound, in free spins
 * through a coin cascade and wild replacement first. iCurrentCascadeRoundIdx holds the chain's
 * place, and each step unsubscribes its own handler before moving on. A round with no win ends
 * inside WinOrNextRound, and a chain that runs out of cascades ends in OnRoundCycleComplete.
 */
using UnityEngine;

using Genesis;
using System;
using System.Collections.Generic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.M4.BusinessLogic;
using Genesis.M4;
using Genesis.Presentation.Reels;
using Genesis.Demo;
using Genesis.Audio;

using EVDALIX.Games.I0.I017;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Demo.NGUI;
using Reel = Genesis.M4.BusinessLogic.Reel;
using EVDALIX.DataPool;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I017/SlotMachine")]
    public class FTSlotMachine : SlotMachine
    {
		[SerializeField]
		private FTCoinCollect CoinCollector;
		[SerializeField]
		private FTSlotBackgroundController BGControl;

		[SerializeField]
		private FTReelAimationSetGenerator animationSetGenerator;
		/// <summary>
		/// Position gaff taken from the demo controller on each spin request; it is left unchanged
		/// when there is no demo controller.
		/// </summary>
		protected List<int> PosGaff = new List<int>();

		/// <summary>
		/// Count of cascade rounds finished for the current spin: reset in OnReelSpinFinished and
		/// raised in OnCascadeComplete, so the summary of the cascade just finished is read at
		/// iCurrentCascadeRoundIdx-1.
		/// </summary>
		private int iCurrentCascadeRoundIdx = 0;

		/// <summary>
		/// Summary of the free spin being shown. OnCascadeComplete overwrites its LineWins and
		/// ScatterWins with each cascade's wins, so StartLineWin and WinOrNextRound read the
		/// current cascade's wins from it.
		/// </summary>
		private StandardSpinSummary freespinData = null;

		/// <summary>
		/// Cascade data for a base-game spin; when it is null, HandleCascadeRound plays no cascade
		/// and goes straight to OnRoundCycleComplete.
		/// </summary>
		private FTCascadeBonusProperties cascadeBonus = null;

		/// <summary>
		/// Non-null when the last response carried a nested free-spin bonus; WinOrNextRound and
		/// OnRoundCycleComplete start free spins on that basis.
		/// </summary>
		private FTFreeSpinProperties FTFreeSpinProperties = null;

		private enum WinStat
		{
			ShowWin,
			none
		}

		/// <summary>
		/// Set to ShowWin while a win cycle runs, so OnQuickStop can end that cycle at once.
		/// </summary>
		private WinStat currentWinStat = WinStat.none;

		/// <summary>
		/// Null when there is no reel player or it is not an FTSlotMachineReelPlayer, since the
		/// as-cast yields null.
		/// </summary>
		private FTSlotMachineReelPlayer ftReelPlayer
		{
			get
			{
				if (reelPlayer == null)
					return null;
				else
					return (reelPlayer as FTSlotMachineReelPlayer);
			}
		}

		public FTReelAimationSetGenerator AnimationSetGenerator
		{
			get
			{
				return this.animationSetGenerator;
			}
		}

		/// <summary>
		/// Null when the player, its reels, or the cast to FTScrollingReelSet is missing;
		/// ApplyAnticipation and updateReelSymbols do nothing in that case.
		/// </summary>
		private FTScrollingReelSet ftReelSet
		{
			get
			{
				if (ReelPlayer == null || ReelPlayer.Reels == null)
				{
					return null;
				}
				return ReelPlayer.Reels as FTScrollingReelSet;
			}
		}

		protected override string GameInitName
		{
			get
			{
				return "FORTUNE_TURTLE_V1";
			}
		}

		/// <summary>
		/// OnSpinComplete is subscribed before the request is sent and unsubscribes itself, so each
		/// request handles one response. bIsWaitResultTimeout is cleared here, and OnSpinComplete
		/// stops all reels when it finds it set.
		/// </summary>
		protected override bool DoSpinRequest()
		{
			EvsaVoClient.Instance.spinCompleted += OnSpinComplete;
			Coroutine cRunningCoroutine = StartCoroutine("ReelStopDelay");
			bIsWaitResultTimeout = false;

			SpinResponse DummySpinResponse = null;

			if (null != demoController)
			{
				debugGaff = demoController.RemoveActiveGaff();

				{
					// The position gaff is read through FTNGUIDemoController; a demo controller of
					// another type gives null from this as-cast.
					FTNGUIDemoController _DemoController = demoController as FTNGUIDemoController;
					PosGaff = _DemoController.RemoveActivePosGaff();
				}
			}

			if (null != DummySpinResponse)
			{
				OnSpinComplete(this, new SpinResponseEvent(DummySpinResponse));
				return true;
			}

			SpinRequest Request = CreateSpinRequest();

			// A demo button's gaff goes with the spin to the development service, which plays the reels it names.
			if (null != debugGaff)
				EvsaVoClient.Instance.InjectedSpin(CreateDevelopmentSpinRequest(Request));
			else
				EvsaVoClient.Instance.Spin(Request);

			return true;
		}

		protected override void OnSpinComplete(object sender, SpinResponseEvent e)
        {
			// Free spins come from the first nested bonus of the first bonus entry; its properties
			// become freeSpinBonus, and the remaining count, total win and played count are reset
			// from it.
			if(e.response.SpinResult.Bonus.BonusData != null && e.response.SpinResult.Bonus.BonusData.Length > 0 && e.response.SpinResult.Bonus.BonusData[0].NestedBonuses != null)
			{
				FTFreeSpinProperties = e.response.SpinResult.Bonus.BonusData[0].NestedBonuses[0].Properties.PopulateArtifact<FTFreeSpinProperties>();
				FTFreeSpinProperties.InitProperties();
				freeSpinBonus = FTFreeSpinProperties;

				M_lFreeSpinCount = freeSpinBonus.FreeSpins;
				FreeSpinTotalWin = e.response.SpinResult.Bonus.BonusData[0].NestedBonuses[0].TotalBonusWin;
				M_iFreeSpinsPlayed = 0;
			}
			else
				FTFreeSpinProperties = null;

			// Cascade data comes from the first bonus entry's own properties, and its
			// TotalBonusWin is kept for StopFreeSpins to subtract later.
			if (e.response.SpinResult.Bonus.BonusData != null && e.response.SpinResult.Bonus.BonusData.Length > 0 && e.response.SpinResult.Bonus.BonusData[0].Properties != null)
			{
				cascadeBonus = e.response.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FTCascadeBonusProperties>();
				CascadeTotalWin = e.response.SpinResult.Bonus.BonusData[0].TotalBonusWin;
			}
			else
				cascadeBonus = null;

			// Bonus is cleared once read, so lastSpinResult carries a null Bonus afterwards; later
			// decisions rest on FTFreeSpinProperties and cascadeBonus instead.
			e.response.SpinResult.Bonus = null;

			if (UISlotMachine != null)
			{
				UISlotMachine.SetPlayerStop();
			}

			EvsaVoClient.Instance.spinCompleted -= OnSpinComplete;

			lastSpinResult = null;
			lastSpinResult = e.response;

			//copy in stop requests
			for (int iReel = 0; iReel < lastSpinResult.SpinResult.Reels.Length; iReel++)
			{
				Reel CurrentReel = lastSpinResult.SpinResult.Reels[iReel];
				// The stop index is one below the first symbol's ReelPosition: a ReelPosition of
				// 12 gives stop 11.
				reelStopPositions[iReel] = (CurrentReel.Symbols[0].ReelPosition - 1);
			}

			M_State = M_bIsFreeSpin ? SlotMachine.EState.eFreeSpin : SlotMachine.EState.eSpin;
            SetReelSpinCompleteEvent();

			// if time out force stop
			if (bIsWaitResultTimeout)
			{
				// When the wait timed out, the reels are stopped at once on the positions just
				// set.
				StopAllReels();
			}
		}

		private void SetUIBtnEnable(bool Enable)
		{
			if (UISlotMachine != null)
			{
				UISlotMachine.SetIsBtnSpinEnable(Enable);
			}
		}

		/// <summary>
		/// With a UI present and canStop true, the button becomes a stop button; otherwise only the
		/// spin button is disabled, which does nothing when there is no UI.
		/// </summary>
		private void SetUIStop(bool canStop)
		{
			if (UISlotMachine != null && canStop)
			{
				UISlotMachine.SetPlayerStop();
			}
			else
			{
				if (UISlotMachine != null)
				{
					UISlotMachine.SetIsBtnSpinEnable(false);
				}
			}
		}

		private void UpdateBalance(long Balance)
		{
			Singleton<MyInfo>.Instance.Balance = Balance;
		}

		/// <summary>
		/// Plays the anticipation animation once per scatter on the grid; wasAnticipated keeps a
		/// scatter from replaying when ApplyAnticipation runs again after a cascade.
		/// </summary>
		protected void ApplyAnticipation()
		{
			if (ftReelSet == null ) return;

			for (int col = 0; col < ftReelSet.Reels.Count; col++)
			{
				for (int row = 0; row < ftReelSet.Reels[col].Symbols.Count; row++)
				{
					FTSymbol currentSymbol = ftReelSet.Reels[col].Symbols[row] as FTSymbol;
					if (currentSymbol.SymbolName == "SCATTER" && !currentSymbol.wasAnticipated)
					{
						// Cells are numbered column by column: with 3 rows, column 2 row 1 is
						// index 7.
						AnimationSetGenerator.GetFTReelAimationByKey("Anticipation").Play (col * ftReelSet.Rows + row);
						currentSymbol.wasAnticipated = true;
						PlayAudio("Scatter");
					}
				}
			}
		}

		private void PlayAudio(string AudioName)
		{
			AudioManager am = AudioManager.Get();
			if (null != am)
			{
				// Skipping a sound that is already playing means several scatters in one pass give
				// one scatter sound.
				if (!am.IsPlaying(AudioName)) {
					am.Play (AudioName);
				}
			}
		}

		protected override void OnSpin()
		{
			// In free spins the reel set is loaded with the current free spin's symbols before the
			// spin starts.
			if(M_bIsFreeSpin)
				updateReelSymbols();
			base.OnSpin();
		}

		protected override void OnQuickStop()
		{
			updateReelSymbols();

			// A quick stop during a win display ends that cycle through OnCycleComplete, which
			// moves on to the next cascade step.
			if(currentWinStat == WinStat.ShowWin)
				OnCycleComplete(this, EventArgs.Empty);

			base.OnQuickStop();
		}

		protected override void OnStop()
		{
			updateReelSymbols();
			base.OnStop();
		}

		/// <summary>
		/// In free spins this reads summary M_iFreeSpinsPlayed-1, so it needs at least one free
		/// spin counted as played.
		/// </summary>
		private void updateReelSymbols()
		{
			if (ftReelSet == null)
				return;

			if (M_bIsFreeSpin)
			{
				StandardSpinSummary standardSpinSummary = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed-1];
				ftReelSet.SetSymbols(standardSpinSummary.Reels);
			}
			else
				ftReelSet.SetSymbols(lastSpinResult.SpinResult.Reels);

		}

		protected override void OnReelSpinFinished(object sender, Genesis.Presentation.Reels.Events.ReelSetSpinCompleteEvent e)
		{
			CancelReelSpinCompleteEvent();
			SetUIStop(false);
			// Each new reel result starts its cascade chain from round 0.
			iCurrentCascadeRoundIdx = 0;

			if(M_bIsFreeSpin)
			{
				SetUIBtnEnable(false);
				freespinData = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed-1];
				// Adding 0 only refreshes the counter text; checkCoin then starts the free spin's
				// coin and cascade chain.
				updateFreeSpinCount(0);
				checkCoin();
			}
			else
			{
				WinOrNextRound ();
			}
		}

		/// <summary>
		/// Entry point for each round of a spin, whether the first result or a finished cascade. A
		/// positive win goes to ShowLineWins and on through the cascade chain; a zero win ends the
		/// chain here.
		/// </summary>
		private void WinOrNextRound()
		{
			StopWinCycle();

			ApplyAnticipation();


			long Winnings = 0;

			if(M_bIsFreeSpin)
			{
				M_State = SlotMachine.EState.eFreeSpinWinPresentation;
				// In free spins GetCascadeRoundWin leaves out scatter prizes, so only line wins
				// decide whether a win is shown.
				Winnings = GetCascadeRoundWin(freespinData.LineWins, freespinData.ScatterWins);

				if (Winnings > 0) {
					ShowLineWins (Winnings);
				} else {

					// play another round of free spins
					if (PlayFreeSpin (true)) {
						if (UISlotMachine != null) {
							if (M_lFreeSpinCount > 0) {
								FTSlotUI _FTSlotUI = UISlotMachine as FTSlotUI;
								_FTSlotUI.SetFTFreeSpinCanSpin();
							}
							else
								UISlotMachine.SetIsBtnSpinEnable(false);
						}
					} else {
						UpdateBalance (lastSpinResult.CurrentBalance);

						if (UISlotMachine != null) {
							UISlotMachine.SetIsBtnSpinEnable (false);
						}

						StopFreeSpins ();
					}
				}
			}
			else
			{
				M_State = SlotMachine.EState.eWinPresentation;
				Winnings = GetCascadeRoundWin (lastSpinResult.SpinResult.ReelWins, lastSpinResult.SpinResult.ScatterWins);

				long Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
				if (Winnings > 0) {
					ShowLineWins (Winnings);
				} else {
					// With no win, the balance goes straight to the server's final value.
					UpdateBalance (lastSpinResult.CurrentBalance);

					if(FTFreeSpinProperties != null)
					{
						M_State =  SlotMachine.EState.eFreeSpinIntro;
						if (UISlotMachine != null) {
							UISlotMachine.SetIsBtnSpinEnable (false);
						}
						StartFreeSpins();
					}
					else if(!PlayAutoSpin())
					{
						M_State = SlotMachine.EState.eBet;

						if (UISlotMachine != null) {
							UISlotMachine.SetPlayerCanSpin(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Besides starting the win cycle, sets the shown balance to a running figure that climbs
		/// round by round towards the server's final balance.
		/// </summary>
		private void ShowLineWins (long nWin)
		{
			reelPlayer.WinCycle.CycleComplete += OnCycleComplete;		
			StartWinCycle (nWin, TotalBetMoney);

			Coroutine _DelayCoroutine = StartCoroutine (OnResultWin (0f, nWin, false));
			currentWinStat = WinStat.ShowWin;

			if(M_bIsFreeSpin)
			{
				// Example: balance 1000, FreeSpinTotalWin 200, third free spin, earlier spins won
				// 40 and 30, this spin's reel wins 20, one finished cascade worth 10: 1000-200+100
				// gives 900.
				long Balance_This = lastSpinResult.CurrentBalance - FreeSpinTotalWin;

				long TotalWin = 0;
				for (int i = 0; i < M_iFreeSpinsPlayed-1; i++)
				{
					TotalWin += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
				}

				for (int j = 0; j < FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].ReelWins.Length; j++)
				{
					TotalWin += FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].ReelWins[j].Prize;
				}

				if(iCurrentCascadeRoundIdx > 0)
				{
					for (int i = 0; i < iCurrentCascadeRoundIdx; i++) 
					{
						TotalWin += FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].CascadeSummaries[i].CascadeWins;
					}
				}

				Balance_This += TotalWin;
				UpdateBalance (Balance_This);

				// display accumulated free spin reward.
				if (UISlotMachine != null)
				{
					UISlotMachine.SetBounsCurrentWin(TotalWin.ToString(), true);
				}
			}
			else
			{
				// Example: balance 1000, TotalBonusWins 300, two finished cascades with prizes 50
				// and 80: 1000-300+130 gives 830.
				long Balance = lastSpinResult.CurrentBalance-lastSpinResult.SpinResult.TotalBonusWins;

				long TotalWin = 0;

				if(iCurrentCascadeRoundIdx > 0)
				{
					for (int i = 0; i < iCurrentCascadeRoundIdx; i++) 
					{
						for (int scatterIndex = 0; scatterIndex < cascadeBonus.CascadeSpinSummaries[i].ScatterWins.Length; scatterIndex++)
						{
							TotalWin += cascadeBonus.CascadeSpinSummaries[i].ScatterWins[scatterIndex].Prize;
						}
						for (int linesWinIndex = 0; linesWinIndex < cascadeBonus.CascadeSpinSummaries[i].LineWins.Length; linesWinIndex++)
						{
							TotalWin += cascadeBonus.CascadeSpinSummaries[i].LineWins[linesWinIndex].Prize;
						}
					}
				}

				Balance += TotalWin;

				UpdateBalance (Balance);
			}
		}


		/// <summary>
		/// The win arrays used here are the ones OnCascadeComplete last copied in, so after a
		/// cascade the cycle shows that cascade's wins.
		/// </summary>
		protected override void StartLineWin ()
		{
			SetUIStop (true);

			if(M_bIsFreeSpin)
			{
				reelPlayer.WinCycle.SetWins (freespinData.LineWins, freespinData.ScatterWins);
			}
			else
			{
				reelPlayer.WinCycle.SetWins (lastSpinResult.SpinResult.ReelWins, lastSpinResult.SpinResult.ScatterWins);
			}
			reelPlayer.WinCycle.StartWincycle ();
		}

		/// <summary>
		/// Ends the win display and always continues with HandleCascadeRound.
		/// </summary>
		protected override void OnCycleComplete (object sender, EventArgs e)
		{
			reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;

			SetUIStop (false);
			
			currentWinStat = WinStat.none;

			reelPlayer.WinCycle.StopWinCycle ();
			bigWin.StopBigWin ();
				
			HandleCascadeRound();
		}

		/// <summary>
		/// Runs when a spin's cascade chain is finished: it plays the next free spin, ends free
		/// spins when none remain, or in the base game starts free spins, auto spin or the bet
		/// state.
		/// </summary>
		private void OnRoundCycleComplete()
		{
			if(M_bIsFreeSpin)
			{
				// play another round of free spins
				if (M_lFreeSpinCount > 0)
				{
					if (!PlayFreeSpin (false)) {
						// If the next free spin cannot start but the state is still eFreeSpin,
						// nothing more is done here.
						if (M_State == SlotMachine.EState.eFreeSpin) {
							return;
						}
						M_State = SlotMachine.EState.eBet;
						if (UISlotMachine != null) {
							UISlotMachine.SetPlayerCanSpin (true);
						}
					}
				}
				else
				{
					StopFreeSpins ();
				}
			}
			else
			{
				// OnSpinComplete has already cleared Bonus, so FTFreeSpinProperties is what sets
				// bFreeSpin.
				bool bFreeSpin = (null != lastSpinResult.SpinResult.Bonus);
				if(FTFreeSpinProperties != null)
					bFreeSpin = true;
				
				if (bFreeSpin)
				{
					M_State = SlotMachine.EState.eFreeSpinIntro;
					if (UISlotMachine != null) {
						UISlotMachine.SetIsBtnSpinEnable (false);
					}
					StartFreeSpins ();
				}
				else if(!PlayAutoSpin())
				{
					M_State = SlotMachine.EState.eBet;
					if (UISlotMachine != null) {
						UISlotMachine.SetPlayerCanSpin (false);
					}
				}
			}
		}

		protected override void StartFreeSpins()
		{
			BGControl.SetBounsGame();
			base.StartFreeSpins ();
		}

		protected override void StopFreeSpins()
		{
			// The default coin count of 0 clears the coin display without triggering extra spins.
			updateCoinCollect (string.Empty, false);
			BGControl.SetBaseGame();
			// Removes the cascade bonus total kept in OnSpinComplete from the spin's bonus wins.
			lastSpinResult.SpinResult.TotalBonusWins -= CascadeTotalWin;
			base.StopFreeSpins ();
		}

		/// <summary>
		/// Uses the replacements of the cascade just finished; if they mark no cell, SetRandomWild
		/// returns false and the round goes straight to WinOrNextRound.
		/// </summary>
		private void SymbolsReplacementProcess(FTCascadeSpinSummary[] CascadeSummaries)
		{
			if(CascadeSummaries[iCurrentCascadeRoundIdx-1].SymbolReplacements != null && CascadeSummaries[iCurrentCascadeRoundIdx-1].SymbolReplacements.Length > 0)
			{
				if(!SetRandomWild(GetAllSymbolsToReplace(CascadeSummaries[iCurrentCascadeRoundIdx-1].SymbolReplacements)))
				{
					WinOrNextRound();
				}
			}
			else
			{
				SymbolsReplacementProcessComplete();
			}
		}

		private void SymbolsReplacementProcessComplete()
		{
			if(M_bIsFreeSpin)
			{
				// More cascade summaries mean another round of wins; otherwise the spin's chain
				// ends.
				if(iCurrentCascadeRoundIdx < FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].CascadeSummaries.Length)
				{
					WinOrNextRound();
				}
				else
				{
					OnRoundCycleComplete();
				}
			}
			else
			{
				if(iCurrentCascadeRoundIdx < cascadeBonus.CascadeSpinSummaries.Length)
				{
					WinOrNextRound();
				}
				else
				{
					OnRoundCycleComplete();
				}
			}
		}

		/// <summary>
		/// Merges every replacement grid into one, marking a cell "Replace" if any grid marks it.
		/// Example: grid 0 marks reel 0 row 1 and grid 1 marks reel 2 row 0, so both are marked.
		/// Needs at least one entry.
		/// </summary>
		private Reel[] GetAllSymbolsToReplace(SymbolReplacement[] replacement)
		{
			Reel[] SymbolsToReplace = new Reel[replacement[0].Configuration.Length];
			// The merged grid is replacement[0]'s own Configuration, so the marks are written into
			// that array.
			SymbolsToReplace = replacement[0].Configuration;

			for(int i=1; i < replacement.Length; i++)
			{
				for(int reelIndex=0; reelIndex < replacement[i].Configuration.Length; reelIndex++)
				{
					for(int symbolIndex=0; symbolIndex < replacement[i].Configuration[reelIndex].Symbols.Length; symbolIndex++)
					{
						if(!SymbolsToReplace[reelIndex].Symbols[symbolIndex].Symbol.Equals("Replace"))
						{
							if(replacement[i].Configuration[reelIndex].Symbols[symbolIndex].Symbol.Equals("Replace"))
							{
								SymbolsToReplace[reelIndex].Symbols[symbolIndex].Symbol = "Replace";
							}
						}
					}
				}
			}
			return SymbolsToReplace;
		}

		/// <summary>
		/// Turns every "Replace" cell into a flat index and starts the wild replacement animation;
		/// returns false when no cell is marked.
		/// </summary>
		private bool SetRandomWild(Reel[] SymbolsToReplace)
		{
			SortedList <int, List <int>> ReplaceSymbols = new SortedList <int, List <int>>();
			List <int> listWild = new List <int>();

			for(int reelIndex=0; reelIndex < SymbolsToReplace.Length; reelIndex++)
			{
				for(int symbolIndex=0; symbolIndex < SymbolsToReplace[reelIndex].Symbols.Length; symbolIndex++)
				{		
					if(SymbolsToReplace [reelIndex].Symbols[symbolIndex].Symbol.Equals ("Replace"))
					{
						// Example: with 3 symbols per reel, reel 2 row 1 gives index 7.
						int index = reelIndex * SymbolsToReplace[reelIndex].Symbols.Length + symbolIndex;
						if (!listWild.Contains (index)) {
							listWild.Add (index);
						}
					}
				}
			}

			if (listWild.Count > 0) {
				// Every index goes under key 0, so the sorted list holds at most one entry.
				ReplaceSymbols.Add (0, listWild);
			}

			if(ReplaceSymbols.Count > 0)
			{
				ftReelPlayer.ReplaceWildComplete += OnRandomWildFinished;
				ftReelPlayer.StartReplaceWild (ReplaceSymbols);
				return true;
			}
			return false;
		}

		private void OnRandomWildFinished(object sender, EventArgs e)
		{
			ftReelPlayer.ReplaceWildComplete -= OnRandomWildFinished;
			SymbolsReplacementProcessComplete();
		}

		/// <summary>
		/// Plays the cascade at iCurrentCascadeRoundIdx, or ends the round when there is none.
		/// </summary>
		private void HandleCascadeRound()
		{
			if(M_bIsFreeSpin)
			{
				// A free spin with no cascade summaries ends its round straight after its win
				// display.
				if(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].CascadeSummaries.Length > 0)
				{
					((FTScrollingReelSet)reelPlayer.Reels).OnCascadeDone += OnCascadeComplete;
					((FTScrollingReelSet)reelPlayer.Reels).PlayCascadeRound(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].CascadeSummaries[iCurrentCascadeRoundIdx].SymbolsToReplace, FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].CascadeSummaries[iCurrentCascadeRoundIdx].RawReelsAfterCascade);
				}
				else
					OnRoundCycleComplete();
			}
			else if(cascadeBonus != null)
			{
				((FTScrollingReelSet)reelPlayer.Reels).OnCascadeDone += OnCascadeComplete;
				((FTScrollingReelSet)reelPlayer.Reels).PlayCascadeRound(cascadeBonus.CascadeSpinSummaries[iCurrentCascadeRoundIdx].SymbolsToReplace, cascadeBonus.CascadeSpinSummaries[iCurrentCascadeRoundIdx].RawReelsAfterCascade);
			}
			else
				OnRoundCycleComplete();
		}

		/// <summary>
		/// After a cascade lands, raises the round count and copies that cascade's wins into the
		/// data WinOrNextRound and StartLineWin read; free spins then go through checkCoin, the
		/// base game straight to symbol replacement.
		/// </summary>
		protected virtual void OnCascadeComplete (object sender, EventArgs e)
		{
			((FTScrollingReelSet)reelPlayer.Reels).OnCascadeDone -= OnCascadeComplete;

			ApplyAnticipation();

			iCurrentCascadeRoundIdx++;

			if(M_bIsFreeSpin)
			{
				freespinData.LineWins = FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].CascadeSummaries[iCurrentCascadeRoundIdx-1].LineWins;
				freespinData.ScatterWins = FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1].CascadeSummaries[iCurrentCascadeRoundIdx-1].ScatterWins;
				checkCoin();
			}
			else
			{
				lastSpinResult.SpinResult.ReelWins = cascadeBonus.CascadeSpinSummaries[iCurrentCascadeRoundIdx-1].LineWins;
				lastSpinResult.SpinResult.ScatterWins = cascadeBonus.CascadeSpinSummaries[iCurrentCascadeRoundIdx-1].ScatterWins;
				SymbolsReplacementProcess(cascadeBonus.CascadeSpinSummaries);
			}
		}

		/// <summary>
		/// Example: line prizes 10 and 5 and a scatter prize 20 give 35 in the base game but 15 in
		/// free spins, where scatters are left out.
		/// </summary>
		private long GetCascadeRoundWin (PaylineData[] reelWins, ScatterWin[] scatterWins)
		{
			long Winnings = 0;

			for (int i = 0; i < reelWins.Length; i++) {
				Winnings += reelWins[i].Prize;
			}

			if(!M_bIsFreeSpin)
			{
				for (int i = 0; i < scatterWins.Length; i++) {

					Winnings += scatterWins[i].Prize;
				}
			}


			return Winnings;
		}

		/// <summary>
		/// Total win of the nested free-spin bonus; ShowLineWins subtracts it from the final
		/// balance before adding back the wins shown so far.
		/// </summary>
		private long FreeSpinTotalWin = 0;
		private long CascadeTotalWin = 0;

		/// <summary>
		/// Plays the coin cascade for the current step, before symbol replacement. Round 0 uses the
		/// free spin's own coin data, later rounds the coin data of the cascade just finished.
		/// Without coin data, round 0 goes to WinOrNextRound and later rounds to
		/// SymbolsReplacementProcess.
		/// </summary>
		private void checkCoin()
		{
			if (iCurrentCascadeRoundIdx > 0) 
			{
				if(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CascadeSummaries[iCurrentCascadeRoundIdx - 1].CoinCascadeData != null)
				{
					if(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CascadeSummaries [iCurrentCascadeRoundIdx - 1].CoinCascadeData.Length > 0)
					{
						updateCoinCollect(
							FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CurrentCoins.ToString(),
							true,
							FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CurrentCoins
						);

						((FTScrollingReelSet)reelPlayer.Reels).OnCascadeDone += OnCoinCascadeComplete;
						((FTScrollingReelSet)reelPlayer.Reels).PlayCoinCascadeRound(
							FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CascadeSummaries[iCurrentCascadeRoundIdx - 1].CoinCascadeData[0].CascadeConfig
							, FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CascadeSummaries[iCurrentCascadeRoundIdx - 1].CoinCascadeData[0].TxReels
						);
					}
					else
						SymbolsReplacementProcess(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CascadeSummaries);
				}
				else
					SymbolsReplacementProcess(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CascadeSummaries);
			} 
			else
			{
				if(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CoinCascadeData != null)
				{
					
					if(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CoinCascadeData.Length > 0)
					{
						updateCoinCollect(
							FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CurrentCoins.ToString(),
							true,
							FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CurrentCoins
						);

						((FTScrollingReelSet)reelPlayer.Reels).OnCascadeDone += OnCoinCascadeComplete;
						((FTScrollingReelSet)reelPlayer.Reels).PlayCoinCascadeRound(
							FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CoinCascadeData[0].CascadeConfig
							, FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CoinCascadeData[0].TxReels
						);
					}
					else
						WinOrNextRound();
				}
				else
					WinOrNextRound();
			}
		}

		/// <summary>
		/// Continues the way checkCoin would have without a coin cascade.
		/// </summary>
		protected virtual void OnCoinCascadeComplete (object sender, EventArgs e)
		{
			((FTScrollingReelSet)reelPlayer.Reels).OnCascadeDone -= OnCoinCascadeComplete;

			if (iCurrentCascadeRoundIdx > 0) {

				SymbolsReplacementProcess(FTFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].CascadeSummaries);
			} 
			else {
			
				WinOrNextRound();
			}
		}

		/// <summary>
		/// Adds plus to the remaining count and shows "remaining/total"; 5 remaining after 3 played
		/// shows "5/8". Both steps run only when UISlotMachine is set.
		/// </summary>
		private void updateFreeSpinCount(int plus)
		{
			if (UISlotMachine != null) {
				M_lFreeSpinCount += plus;
				UISlotMachine.SetFreeSpinCounter (M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true);
			}
		}

		private void FreeSpinReTrigger()
		{
			// Adds two spins and shows the retrigger dialog with the same count.
			updateFreeSpinCount (2);
			if (null != dialogMessage) {
				dialogMessage.ShowDialogMessage (
					E_DialogStatus.FreeSpinRetriggerNotify
					, 2.ToString ());
			}
		}

		private void updateCoinCollect(string num, bool OnOff, long iNum=0)
		{
			// A coin count of 3 retriggers; a count of 6 retriggers only while remaining plus
			// played is below TotalFreeSpins, as with 4 remaining, 6 played and a total of 12.
			if(iNum == 3 || (iNum == 6 && M_lFreeSpinCount+M_iFreeSpinsPlayed < FTFreeSpinProperties.TotalFreeSpins)) {
				FreeSpinReTrigger ();
			}

			CoinCollector.updateCoinCollect(num, OnOff, iNum);
		}
	}
}
