/*
 * Runs a slot game whose background follows the game phases, whose reels can get anticipation, and
 * whose free spins can split symbols. When the reels stop, OnReelSpinFinished branches by mode. A
 * base spin goes either to the win cycle or to the free-spin, autospin and bet checks. A free spin
 * first runs an optional split animation through FGSlotMachineReelPlayer and then reaches
 * OnSplittingFinished. The current free spin's data is read at SpinSummaries[M_iFreeSpinsPlayed -
 * 1], so M_iFreeSpinsPlayed must already count that spin and be at least 1.
 */
using UnityEngine;
using EVDALIX.DataPool;
using Genesis.Presentation.Reels;
using Genesis.M4.BusinessLogic;
using System.Linq;
using Genesis.Presentation.Reels.Events;
using System.Collections.Generic;
using Genesis.Presentation.Symbols.GAF;
using Genesis.Presentation;
using System;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.Presentation.Symbols;

namespace EVDALIX.Games.I0
{
    // All in one FGSlot.
    [AddComponentMenu("EVDALIX/SLOTS/I0/I009/SlotMachine")]
    public class FGSlotMachine : SlotMachine
    {
        /// <summary>
        /// Optional: each use is null-checked, so the game runs without a background and only the
        /// visual state changes are skipped.
        /// </summary>
        [SerializeField]
        private FGBackgroundController BackgroundController;

        /// <summary>
        /// Set by SetFreeSpinBonusData to the same object as the inherited freeSpinBonus; it is
        /// read here for the split fields, which are specific to this game.
        /// </summary>
        FGFreeSpinProperties fgFreeSpinProperties;

        protected override string GameInitName { get { return "FRUITY_GROOVES_M4_V1"; } }

        protected override void MakeFreeSpinReady()
        {
            if (BackgroundController != null)
            {
                BackgroundController.SetFreeSpin();
            }

            base.MakeFreeSpinReady();
        }

        protected override void MakeBaseGameReady()
        {
            if (BackgroundController != null)
            {
                BackgroundController.SetBaseGame();
            }

            base.MakeBaseGameReady();
        }
        /// <summary>
        /// Override this method to provide custom anticipation behaviours.
        /// </summary>
        /// <param name="lnAnticipation">The reels to have anticipation applied to.</param>
        protected override void ApplyAnticipationBehaviours(List<int> lnAnticipation)
        {
            // Per-column flags sized by the reel set's column count; both arrays are handed to the
            // reel set at the end, and any entry not set below stays false.
            bool[] trembling = new bool[reelPlayer.Reels.Columns];
            bool[] scatterSound = new bool[reelPlayer.Reels.Columns];
            
            // Sorting makes a reel's list position grow with its reel index, so later reels get a
            // larger delay multiplier: sorted [2, 4] gives reel 2 multiplier 1 and reel 4
            // multiplier 2.
            lnAnticipation.Sort();

            byte reelIndex = 0;
            //init anticipation list
            for (reelIndex = 0; reelIndex < trembling.Length; reelIndex++)
            {
                trembling[reelIndex] = false;
                scatterSound[reelIndex] = false;
            }

            //apply anticipation
            for (reelIndex = 0; reelIndex < lnAnticipation.Count; reelIndex++)
            {
                // Indices at or beyond the column count are ignored, both for trembling and for
                // the stop delay.
                if (lnAnticipation[reelIndex] < trembling.Length)
                {
                    trembling[lnAnticipation[reelIndex]] = true;
                    
                    // reelIndex + 1 is the 1-based position in the sorted list, used as the delay
                    // multiplier in ApplyBaseAnticipationHelper.
                    ApplyBaseAnticipationHelper(ReelPlayer.Reels, lnAnticipation[reelIndex], reelIndex+1);
                }
            }

            //add anticipation for previous reel
            if (lnAnticipation.Count > 0)
            {
                // The reel just before the first anticipated one also trembles, but gets no extra
                // delay; if the first anticipated reel is 3, reel 2 trembles, and if it is 0 no
                // reel is added.
                if (lnAnticipation[0] - 1 >= 0)
                {
                    if (lnAnticipation[0] - 1 < trembling.Length)
                        trembling[lnAnticipation[0] - 1] = true;
                }

                // Scatter flags are filled only when some reel is anticipated, from the current
                // free-spin summary or from the base result; that result's reel count must not
                // exceed the column count.
                if (M_bIsFreeSpin) //  In FreeSpin mode. 
                {
                    for (reelIndex = 0; reelIndex < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels.Length; reelIndex++)
                    {
                        scatterSound[reelIndex] = CheckIsNeedScatterSound(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels[reelIndex]);
                    }
                }
                else // In Base game..
                {
                    for (reelIndex = 0; reelIndex < lastSpinResult.SpinResult.Reels.Length; reelIndex++)
                    {
                        scatterSound[reelIndex] = CheckIsNeedScatterSound(lastSpinResult.SpinResult.Reels[reelIndex]);
                    }
                }
            }

            FGSlotMachineReelPlayer fgReelPlayer = (FGSlotMachineReelPlayer)reelPlayer;
            fgReelPlayer.SetAnticipationReelData(scatterSound, trembling);
        }

        /// <summary>
        /// True if the reel has a scatter in it. 
        /// </summary>
        bool CheckIsNeedScatterSound(Genesis.M4.BusinessLogic.Reel r)
        {
            // Compares each symbol name with "SCATTER" exactly; a reel with no symbols gives
            // false.
            for (byte i = 0; i < r.Symbols.Length; i++)
            {
                if (r.Symbols[i].Symbol.Equals("SCATTER"))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void ApplyBaseAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier)
        {
            // Missing reel data or an out-of-range index leaves the reel unchanged.
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
                return;

            Genesis.Presentation.Reels.Reel r = reels.Reels[nReelIndex];
            // Worked example: with StopDelays[3] = 0.5, multiplier 2 and AnticipationTimePerReel
            // 1.0, the reel stops at 0.5 + 2 × 1.0 = 2.5.
            float fStopTime = reels.StopDelays[nReelIndex] + (nMultiplier * AnticipationTimePerReel);
            AnticipationBehaviour ab = r.AddBehaviour<AnticipationBehaviour>();
            // The anticipation scroll speed is a factor on the reel's own spin speed rather than a
            // fixed value.
            ab.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            ab.NewStopDelay = fStopTime;
        }


        public override void OnClickSpin()
        {
            if (BackgroundController != null)
            {
                // The background is switched to spinning before the base OnSpin starts the spin.
                BackgroundController.SetSpinning();
            }
            base.OnSpin();
            
        }

        protected override void StartWinCycle(long nWin, long nBetAmount)
        {
            base.StartWinCycle(nWin, nBetAmount);

            // StartBigWin is called in every case, and the background goes to the winning state
            // whatever it returns.
            if (bigWin.StartBigWin(nWin, nBetAmount))
            {
                if (BackgroundController != null)
                {
                    BackgroundController.SetWinning();
                }
            }
            else if (BackgroundController != null)
            {
                BackgroundController.SetWinning();
            }
        }

        #region Override Methods
        protected override void SetFreeSpinBonusData()
        {
            // Only the first bonus entry is read; storing the result in freeSpinBonus makes the
            // inherited free-spin code use this game's properties.
            fgFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FGFreeSpinProperties>();
            fgFreeSpinProperties.InitProperties();
            freeSpinBonus = fgFreeSpinProperties;
        }

        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            // Detaching first means this handler runs once for the finished spin and is not called
            // again unless it is attached again.
            reelPlayer.Reels.SpinComplete -= new System.EventHandler<Genesis.Presentation.Reels.Events.ReelSetSpinCompleteEvent>(this.OnReelSpinFinished);

            if (BackgroundController != null)
            {
                if (!M_bIsFreeSpin)
                {
                    // During free spins the background keeps its free-spin look instead of going
                    // idle.
                    BackgroundController.SetIdel();
                }
            }

            FGSlotMachineReelPlayer fgReelPlayer = (FGSlotMachineReelPlayer)reelPlayer;
            // Moves the reel player to z = -5 for the result display.
            fgReelPlayer.OnSpinResult();

            bool bHaveBonus = false;
            long totalWinAmount = 0;

            if (M_bIsFreeSpin) //  In FreeSpin mode. 
            {
                if (UISlotMachine != null)
                {
                    // The text is remaining over total: 3 spins left with 5 played shows "3/8".
                    UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true);
                    UISlotMachine.SetIsBtnSpinEnable(false);
                }

                // check split..
                if (fgFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].SplittingTriggered)
                {
                    // The summary flag only opens the split path; MakeSplittingSymbolData can
                    // still find no qualifying symbol and go straight to OnSplittingFinished.
                    MakeSplittingSymbolData();
                }
                else
                {
                    OnSplittingFinished();
                }
            }
            else // In Base game..
            {
                M_State = EState.eWinPresentation;

                totalWinAmount = lastSpinResult.SpinResult.TotalWin;

                if (lastSpinResult.SpinResult.Bonus != null) // have bonus .
                {
                    // The bonus share is taken out of the base win: TotalWin 500 with
                    // TotalBonusWinThisRound 200 presents 300.
                    totalWinAmount -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
                    bHaveBonus = true;

                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                }
                else // not have bounus..
                {
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetPlayerCanSpin(false);
                    }
                }

                if (totalWinAmount > 0 || bHaveBonus)
                {
                    // OnCycleComplete is attached before the cycle starts, so the end of this
                    // cycle is handled.
                    reelPlayer.WinCycle.CycleComplete += new EventHandler<EventArgs>(OnCycleComplete);

                    StartWinCycle(totalWinAmount, TotalBetMoney);

                    Coroutine WinningCoroutine = StartCoroutine(OnResultWin(0, totalWinAmount));

                    // The shown balance leaves out bonus winnings, which are added during the free
                    // spins.
                    MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                }
                else // not have freespin or win
                {
                    // With no win and no bonus, free-spin play is checked first; if it takes over,
                    // this returns before the balance is updated.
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

                        return;
                    }

                    MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;

                    // Check new game state with Base game
                    if (!PlayAutoSpin())
                    {
                        // Neither free spins nor autospin continue, so the machine goes back to
                        // the betting state.
                        M_State = EState.eBet;

                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects each position on the current free-spin reels that holds SymbolToSplit, but only
        /// on reels whose ReelSplitNumbers entry is 2 or more. It then starts the split animation,
        /// or goes straight to OnSplittingFinished when nothing qualifies.
        /// </summary>
        void MakeSplittingSymbolData()
        {
            List<FGSplitingSymbolsData> splitingSymbolsData = new List<FGSplitingSymbolsData>();

            for (byte reelIndex = 0; reelIndex < fgFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels.Length; reelIndex++)
            {
                Genesis.M4.BusinessLogic.Reel r = fgFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels[reelIndex];

                for (byte j = 0; j < r.Symbols.Length; j++)
                {
                    if (r.Symbols[j].Symbol.Equals(fgFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].SymbolToSplit))
                    {
                        //(M_iFreeSpinsPlayed - 1) is for start 0 from reels..
                        //ReelSplitNumbers >= 2 FOR only ReelSplitNumbers>=2 is will be trigger Spliting Effect..
                        if (fgFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].ReelSplitNumbers[reelIndex] >= 2)
                        {
                            // Flat position uses four rows per reel: row 1 on reel 2 gives 1 + 2 ×
                            // 4 = 9.
                            splitingSymbolsData.Add(new FGSplitingSymbolsData(j + (reelIndex * 4), fgFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].SymbolToSplit, (int)fgFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].ReelSplitNumbers[reelIndex]));
                        }
                    }
                }
            }

            if (splitingSymbolsData != null && splitingSymbolsData.Count > 0)
            {
                OnSplittingSymbolStart(splitingSymbolsData);
            }
            else
            {
                OnSplittingFinished();
            }
        }
        /// <summary>
        /// Subscribing before starting means a completion raised during OnReelSymbolsSplitting
        /// still reaches OnSymbolSplitFinished.
        /// </summary>
        void OnSplittingSymbolStart(List<FGSplitingSymbolsData> splitingSymbolsData)
        {
            FGSlotMachineReelPlayer fgReelPlayer = (FGSlotMachineReelPlayer)reelPlayer;
            fgReelPlayer.EvReelSetSymbolsSplitingComplete += new System.EventHandler<System.EventArgs>(OnSymbolSplitFinished);
            fgReelPlayer.OnReelSymbolsSplitting(splitingSymbolsData);
        }

        void OnSymbolSplitFinished(System.Object sender, System.EventArgs e)
        {
            FGSlotMachineReelPlayer fgReelPlayer = (FGSlotMachineReelPlayer)reelPlayer;
            // Removing a new delegate with the same target and method detaches the handler,
            // because delegates compare by target and method.
            fgReelPlayer.EvReelSetSymbolsSplitingComplete -= new System.EventHandler<System.EventArgs>(OnSymbolSplitFinished);

            OnSplittingFinished();
        }
        void OnSplittingFinished()
        {
            // The state is set first and is reset to eBet at once if no free-spin data exists.
            M_State = EState.eFreeSpinWinPresentation;

            if (freeSpinBonus == null)
            {
                M_State = EState.eBet;
                return;
            }

            bool bRetrigger = false;
            long totalWinAmount = 0;

            // Win and retrigger are read from the current free-spin summary only.
            totalWinAmount = (long)freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
            bRetrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;

            if (totalWinAmount > 0 || bRetrigger)
            {
                // The same win-cycle path as the base game, driven by the free-spin win.
                reelPlayer.WinCycle.CycleComplete += new EventHandler<EventArgs>(OnCycleComplete);

                StartWinCycle(totalWinAmount, TotalBetMoney);

                StartCoroutine(OnResultWin(0, totalWinAmount));

                if (M_bIsFreeSpin)
                {
                    if (bRetrigger)
                    {
                        // The retrigger dialog receives the number of added spins as text.
                        dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
                    }
                    // The balance is rebuilt from all free spins so far: CurrentBalance 1000,
                    // TotalBonusWins 300 and spin wins 50, 0 and 20 give 700 + 70 = 770.
                    long nCurrentBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                    long nTotalWonThisRound = 0;
                    for (byte i = 0; i < M_iFreeSpinsPlayed; i++)
                    {
                        nTotalWonThisRound += (long)freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                    }
                    nCurrentBalance += nTotalWonThisRound;
                    MyInfo.Instance.Balance = nCurrentBalance;

                    if (UISlotMachine != null)
                    {
                        // The bonus win label shows the running free-spin total, 70 in that
                        // example.
                        UISlotMachine.SetBounsCurrentWin(nTotalWonThisRound.ToString(), true);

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
            }
            else // not have win or retrigger.
            {
                // With no win, free-spin play decides the next step; if it continues, the button
                // follows the remaining spin count and the method returns.
                if (PlayFreeSpin(false))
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

                    return;
                }

                // Free-spin play did not continue, so the full current balance is shown.
                MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;

                if (M_bIsFreeSpin)
                {
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }

                    // Ends free-spin mode with the spin button disabled, because no spin remains.
                    StopFreeSpins();
                }
            }
        }

        #endregion
    }
}
