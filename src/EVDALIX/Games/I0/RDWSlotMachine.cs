/*
 * Drives one slot game on top of the shared SlotMachine flow. It switches the background between
 * base and bonus modes. Before the reels stop, it works out per-reel anticipation: slowed reels,
 * scatter stop sounds and trembling. Once the reel set reports completion, it presents wins,
 * updates the displayed balance and moves to the next state. Completion arrives through the reel
 * set's own rdwSpinComplete event, which this class subscribes to for each spin and unsubscribes
 * from inside the handler. Free-spin results come from the current bonus summaries, indexed by the
 * number of free spins already played minus one.
 */
using UnityEngine;
using System;
using EVDALIX.Games.I0;
using System.Collections;
using Genesis.M4.BusinessLogic;


namespace EVDALIX.Games.I0
{



    [AddComponentMenu("EVDALIX/SLOTS/I0/I012/SlotMachine")]
	public class RDWSlotMachine : SlotMachine
	{
        /// <summary>
        /// Assigned in the Inspector; the mode-switching calls below skip it when it is null.
        /// </summary>
        [SerializeField]
        private RDWBackgroundController rdwBackgroundController;

        /// <summary>
        /// Read-only view of the base class's free-spin flag; the reel set reads it to mute spin
        /// sound effects during free spins.
        /// </summary>
        public bool MIsfreeSpin
        {
            get
            {
                return M_bIsFreeSpin;
            }
        }

        /// <summary>
        /// Holds the same object as freeSpinBonus once SetFreeSpinBonusData runs, kept under its
        /// RDW type so per-spin wild multipliers can be read.
        /// </summary>
        RDWFreeSpinProperties rdwFreeSpinProperties;
        /// <summary>
        /// Typed views of the base UI and reel player, here and on the next line; they yield null
        /// when the base reference is null, and the explicit casts throw InvalidCastException if
        /// the assigned objects are not the RDW subclasses.
        /// </summary>
        RDWSlotMachineUI rdwSlotUI { get { return this.UISlotMachine == null ? null : (RDWSlotMachineUI)this.UISlotMachine; } }
        RDWSlotMachineReelPlayer rdwReelPlayer { get { return this.ReelPlayer == null ? null : (RDWSlotMachineReelPlayer)this.ReelPlayer; } }
        //--------------------------------------------------------------------------
        protected override void Awake()
        {
            lock (typeof(RDWSlotMachine))
            {
                base.Awake();
                // The reel frame stays hidden from Awake until Startup turns it on.
                if (rdwBackgroundController != null)
                {
                    rdwBackgroundController.SetReelFrameActive(false);
                }
            }
        }
        /// <summary>
        /// Game identifier handed to the base class for its initialisation.
        /// </summary>
        protected override string GameInitName { get { return @"REINDEER_WILDS_M4"; } }

        protected override void Startup()
        {
            base.Startup();
            if (rdwBackgroundController != null)
            {
                rdwBackgroundController.SetReelFrameActive(true);
            }
        }

        //--------------------------------------------------------------------------
        protected override void SetFreeSpinBonusData()
        {
            // Reads only the first bonus entry of the last spin result, so BonusData must hold at
            // least one element or this indexing throws.
            this.rdwFreeSpinProperties = this.lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<RDWFreeSpinProperties>();
            this.rdwFreeSpinProperties.InitProperties();
            // Assigning the same instance to freeSpinBonus lets base free-spin code and the
            // RDW-specific code below read identical spin summaries.
            this.freeSpinBonus = this.rdwFreeSpinProperties;
        }

        #region Game Logic
        //--------------------------------------------------------------------------
        
        protected override void MakeFreeSpinReady()
        {
            if(rdwBackgroundController != null)
            {
                // The background switches to bonus mode before the base class prepares free spins.
                rdwBackgroundController.SetBounsGame();
            }
            base.MakeFreeSpinReady();
        }
		protected override void MakeBaseGameReady()
		{
            if(rdwBackgroundController != null)
            {
                rdwBackgroundController.SetBaseGame();
            }
            // Clears any top message, such as the bonus notice, when returning to the base game.
            HideTopMessage();
			base.MakeBaseGameReady();
		}
        //--------------------------------------------------------------------------
        protected override void ApplyAnticipationBehaviours(System.Collections.Generic.List<int> lnAnticipation)
        {
            // Both arrays have one slot per reel column: scatterSoundLogic marks reels that get a
            // scatter stop sound, and tremblingLogic marks reels whose result holds a SCATTER
            // symbol.
            bool[] scatterSoundLogic = new bool[ReelPlayer.Reels.Columns];
            bool[] tremblingLogic = new bool[ReelPlayer.Reels.Columns];

            // Sorting makes the multiplier grow from left to right: for reels [3, 2] the sorted
            // list [2, 3] gives reel 2 multiplier 1 and reel 3 multiplier 2, so later reels wait
            // longer.
            lnAnticipation.Sort();

            for (byte i = 0; i < scatterSoundLogic.Length; ++i)
            {
                scatterSoundLogic[i] = false;
                tremblingLogic[i] = false;
            }

            for (byte i = 0; i < lnAnticipation.Count; ++i)
            {
                // Indices at or beyond the column count are ignored rather than written out of
                // range.
                if (lnAnticipation[i] < scatterSoundLogic.Length)
                {
                    scatterSoundLogic[lnAnticipation[i]] = true;
                    ApplyBaseAnticipationHelper(this.ReelPlayer.Reels, lnAnticipation[i], i + 1);
                }
            }
            if (lnAnticipation.Count > 0)
            {
                // The reel just before the first anticipated one also gets a scatter sound; with
                // the sorted list [2, 3], reels 1, 2 and 3 are flagged, while a first index of 0
                // adds nothing.
                if ((lnAnticipation[0] - 1) >= 0 && (lnAnticipation[0] - 1) < scatterSoundLogic.Length)
                {
                    scatterSoundLogic[lnAnticipation[0] - 1] = true;
                }
                // Trembling is decided from the result being shown: the current free-spin summary
                // during free spins, otherwise the base spin result.
                if (M_bIsFreeSpin)
                {
                    for (byte i = 0; i < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels.Length; ++i)
                    {
                        tremblingLogic[i] = CheckIsNeedScatterSound(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels[i]);
                    }
                }
                else
                {
                    for(byte i = 0; i < lastSpinResult.SpinResult.Reels.Length; ++i)
                    {
                        tremblingLogic[i] = CheckIsNeedScatterSound(lastSpinResult.SpinResult.Reels[i]);
                    }
                }
            }

            // Hands both flag arrays to the reel player, which forwards them to the reel set to
            // assign sounds and trembling.
            rdwReelPlayer.SetAnticipationReelData(tremblingLogic, scatterSoundLogic);
        }
        //--------------------------------------------------------------------------
        private bool CheckIsNeedScatterSound(Genesis.M4.BusinessLogic.Reel r)
        {
            // Returns true on the first symbol whose name equals SCATTER, so one scatter anywhere
            // on the reel is enough.
            for (byte i = 0; i < r.Symbols.Length; ++i)
            {
                if (r.Symbols[i].Symbol.Equals(@"SCATTER"))
                {
                    return true;
                }
            }
            return false;
        }
        //--------------------------------------------------------------------------
        protected override void ApplyBaseAnticipationHelper(Genesis.Presentation.Reels.ScrollingReelSet reels, int nReelIndex, int nMultiplier)
        {
            // Null reel sets and indices past the last reel are ignored.
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
                return;

            Genesis.Presentation.Reels.Reel reel = reels.Reels[nReelIndex];
            // The extra delay is the multiplier times AnticipationTimePerReel; with a stop delay
            // of 0.5, a per-reel time of 0.4 and multiplier 2, the new delay is 1.3.
            float newStopDelay = reels.StopDelays[nReelIndex] + nMultiplier * AnticipationTimePerReel;

            Genesis.Presentation.Reels.Behaviours.AnticipationBehaviour behaviour = reel.AddBehaviour<Genesis.Presentation.Reels.Behaviours.AnticipationBehaviour>();
            // Scroll speed during anticipation is this reel's normal speed scaled by
            // AnticipationSpeed.
            behaviour.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            behaviour.NewStopDelay = newStopDelay;
        }
        #endregion
        //--------------------------------------------------------------------------

        protected override void DoFreeSpinLogic()
        {
            // Clears the top message before each free spin starts.
            HideTopMessage();
            base.DoFreeSpinLogic();
        }

        protected override void SetReelSpinCompleteEvent()
        {
            // Subscribes to the reel set's own completion event rather than the base SpinComplete;
            // the reel set raises it only after any trembling has finished.
            this.rdwReelPlayer.rdwReels.rdwSpinComplete += OnReelSpinFinished;
        }

        protected override void CancelReelSpinCompleteEvent()
        {
            this.rdwReelPlayer.rdwReels.rdwSpinComplete -= OnReelSpinFinished;
        }
        //--------------------------------------------------------------------------
        protected override void OnReelSpinFinished(object sender, Genesis.Presentation.Reels.Events.ReelSetSpinCompleteEvent e)
        {
            // Unsubscribing first makes the handler run once per spin, so SetReelSpinCompleteEvent
            // has to subscribe again before the next spin.
            CancelReelSpinCompleteEvent();
            UISlotMachine.SetIsBtnSpinEnable(false);
            bool bTriggerBonus = false;
            long nWin = 0;
            if (this.M_bIsFreeSpin == true)
            {
                this.M_State = EState.eFreeSpinWinPresentation;
                // M_iFreeSpinsPlayed - 1 selects the summary of the free spin just shown, so at
                // least one free spin must already have been counted.
                nWin = this.freeSpinBonus.SpinSummaries[this.M_iFreeSpinsPlayed - 1].TotalWonThisRound;
                // A positive retrigger amount is treated like a bonus trigger, so the win
                // presentation runs even when nothing was won.
                bTriggerBonus = this.freeSpinBonus.SpinSummaries[this.M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;

                if (UISlotMachine != null)
                {
                    // Counter text is remaining/total; for example, 7 left after 3 played shows
                    // 7/10.
                    UISlotMachine.SetFreeSpinCounter(@"" + this.M_lFreeSpinCount + @"/" + (this.M_lFreeSpinCount + this.M_iFreeSpinsPlayed), true, false);
                }

                this.CheckFiveOfKind(this.freeSpinBonus.SpinSummaries[this.M_iFreeSpinsPlayed - 1].LineWins);
                RDWSpinSummary spinSum = this.rdwFreeSpinProperties.SpinSummaries[this.M_iFreeSpinsPlayed - 1];
                bool isWaitForBonusWild = false;
                // When wild multipliers exist they are handed to the win cycle, and the
                // presentation coroutine then waits briefly before showing wins.
                if (spinSum.WildMultiplers != null && spinSum.WildMultiplers.Length > 0)
                {
                    if (rdwReelPlayer != null)
                    {
                        isWaitForBonusWild = true;
                        rdwReelPlayer.SetBonusWild(spinSum.WildMultiplers);
                    }
                }
                // Free-spin presentation continues in OnFreeSpinFinished so that it can be
                // delayed.
                StartCoroutine(this.OnFreeSpinFinished(bTriggerBonus, nWin, isWaitForBonusWild));
            }
            else
            {
                this.M_State = EState.eWinPresentation;
                nWin = this.lastSpinResult.SpinResult.TotalWin;
                if (this.lastSpinResult.SpinResult.Bonus != null)
                {
                    // Bonus winnings are subtracted so the base win cycle shows only what this
                    // spin paid outside the bonus.
                    nWin -= this.lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
                    bTriggerBonus = true;
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                    // Shows the bonus notice, which is cleared again on the next spin, the next
                    // free spin or the return to the base game.
                    this.ShowFreeSpinMessage();
                }
                else
                {
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetPlayerCanSpin(false);
                    }
                }

                // Win presentation runs for a positive win or a triggered bonus; otherwise the
                // spin ends here.
                if (nWin > 0 || bTriggerBonus)
                {
					this.rdwReelPlayer.rdwWinCycle.CheckScatterAnim();
                    // Subscribing before StartWinCycle makes sure the completion of this cycle
                    // reaches OnCycleComplete.
                    this.reelPlayer.WinCycle.CycleComplete += this.OnCycleComplete;
                    this.StartWinCycle(nWin, this.TotalBetMoney);
                    Coroutine cc = this.StartCoroutine(this.OnResultWin(0, nWin, bTriggerBonus));
                    if (!this.M_bIsFreeSpin)
                    {
                        // The displayed balance leaves out bonus wins, which OnFreeSpinFinished
                        // adds back as each free spin is presented.
                        Singleton<DataPool.MyInfo>.Instance.Balance = this.lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                        CheckFiveOfKind(this.lastSpinResult.SpinResult.ReelWins);
                    }
                }
                else
                {
                    // With no win, the balance from the spin result is shown unchanged.
                    Singleton<DataPool.MyInfo>.Instance.Balance = this.lastSpinResult.CurrentBalance;
                    if (this.M_bIsFreeSpin)
                    {
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                        RDWSpinSummary spinSum = this.rdwFreeSpinProperties.SpinSummaries[this.M_iFreeSpinsPlayed - 1];
                        // StopFreeSpins is called by name after 0.8 s through Unity's Invoke, so
                        // that method's name must stay in step with this string.
                        Invoke("StopFreeSpins", 0.8f);
                    }
                    else
                    {
                        // A false result from PlayAutoSpin means no auto spin follows, so the
                        // machine returns to the betting state.
                        if (!this.PlayAutoSpin())
                        {
                            this.M_State = EState.eBet;
                            if (UISlotMachine != null)
                            {
                                UISlotMachine.SetPlayerCanSpin(false);
                            }
                        }
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        private IEnumerator OnFreeSpinFinished(bool bTriggerBonus, long nWin, bool isWaitForBonusWild)
        {
            // Keeps spin disabled during the wait below.
            UISlotMachine.SetIsBtnSpinEnable(false);

            // Waits 0.3 s when bonus wilds were just placed; otherwise it resumes on a following
            // frame.
            yield return new WaitForSeconds(isWaitForBonusWild ? 0.3f : 0);

            if (nWin > 0 || bTriggerBonus)
            {
                this.rdwReelPlayer.rdwWinCycle.CheckScatterAnim();

                this.reelPlayer.WinCycle.CycleComplete += this.OnCycleComplete;
                this.StartWinCycle(nWin, this.TotalBetMoney);
                // Passes false for the trigger flag; the retrigger message below is shown instead.
                this.StartCoroutine(this.OnResultWin(0, nWin, false));

                if (bTriggerBonus)
                {
                    this.ShowRetriggrtMessage();
                }

                // The balance is rebuilt as the balance without any bonus wins plus everything won
                // in the free spins played so far; for example, 1000 minus 300 plus 50 and 20
                // gives 770.
                long nNewPlayerBalance = this.lastSpinResult.CurrentBalance - this.lastSpinResult.SpinResult.TotalBonusWins;

                long nTotalWonThisRound = 0;
                for (int i = 0; i < this.M_iFreeSpinsPlayed; ++i)
                {
                    nTotalWonThisRound += this.freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                }

                nNewPlayerBalance += nTotalWonThisRound;
                Singleton<DataPool.MyInfo>.Instance.Balance = nNewPlayerBalance;

                if (UISlotMachine != null)
                {
                    UISlotMachine.SetBounsCurrentWin(nTotalWonThisRound.ToString(), true);
                    // Spin is re-enabled only while free spins remain.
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
                // With no win, PlayFreeSpin(false) is tried; a false result ends the bonus after
                // the same 0.8 s delay used in OnReelSpinFinished.
                if (!this.PlayFreeSpin(false))
                {
                    Singleton<DataPool.MyInfo>.Instance.Balance = this.lastSpinResult.CurrentBalance;

                    if (this.M_bIsFreeSpin)
                    {
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                        Invoke("StopFreeSpins", 0.8f);
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        void CheckFiveOfKind(PaylineData[] lineWin)
        {
            // Shows the five-of-a-kind message when the base check finds one among the given line
            // wins.
            if (base.CheckIfShowFiveOfKind(lineWin))
            {
                this.rdwBackgroundController.ShowFiveOfkindMessage();
            }
        }
        //--------------------------------------------------------------------------
        private void HideTopMessage()
        {
            rdwBackgroundController.HideMassage();
        }
        private void ShowFreeSpinMessage()
        {
            rdwBackgroundController.ShowBonusMessage();
        }
        private void ShowRetriggrtMessage()
        {
            rdwBackgroundController.ShowRetriggerMessage();
        }

        public override void OnClickSpin()
        {
            // Any top message is cleared before a manual spin starts.
            HideTopMessage();
            base.OnClickSpin();
        }

    }


    



}
