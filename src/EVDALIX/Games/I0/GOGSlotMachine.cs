/*
 * Drives this game's spin cycle on top of the base slot machine. A spin first shows per-cell
 * masks, and only once they are shown does it send a base-game request or take the next
 * precomputed free-spin result. When the reels stop, the result symbols are forced onto the reels,
 * the masks are hidden and the win is presented. In free spins each result is shown in four
 * stages, the unrotated grid and then three rotations, with rotationsCount counting down from 4
 * and each stage's paylines and win read from the bonus spin data. Mask, reel and rotation events
 * use handlers that remove themselves when they fire.
 */
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.Games.I0.I010;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation;
using EVDALIX.DataPool;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Reels;
using Genesis.Audio;
using Reel = Genesis.M4.BusinessLogic.Reel;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu ("EVDALIX/SLOTS/I0/I010/SlotMachine")]
	public class GOGSlotMachine : SlotMachine
	{
		#region Inspector Data

		public GameObject maskPrefab;
        public GOGBackgroundController gogBackgroundController;

		#endregion

        #region Private Field

        /// <summary>
        /// Once SetFreeSpinBonusData runs, this is the same object as freeSpinBonus, kept with its
        /// own type so BonusSpins and RoateWin can be read.
        /// </summary>
        private GOGFreeSpinProperties gogFreeSpinProperties;
        /// <summary>
        /// Counts the stages left in the current free spin's presentation. It is set to 4 when a
        /// free spin's reels settle and lowered after each rotation, so 4 - rotationsCount is the
        /// index (0 to 3) of the stage on show.
        /// </summary>
        private int rotationsCount;
        #endregion
        #region Private Field


        public bool IsFreeSpin
        {
            get
            {
                return M_bIsFreeSpin;
            }
        }

        public int RotationsCount
        {
            get { return rotationsCount; }
        }
        #endregion
        #region Protected Field
        protected override string GameInitName
        {
            get
            {
                return "GIZA_M4_V1";
            }
        }

        protected override void SetFreeSpinBonusData()
        {
            // Only the first bonus data entry is read. InitProperties has to run before the
            // assignment because it fills SpinSummaries, which every free-spin step indexes.
            gogFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<GOGFreeSpinProperties>();
            gogFreeSpinProperties.InitProperties();
            freeSpinBonus = gogFreeSpinProperties;
        }
        #endregion

        #region Public Field

        /// <summary>
        /// Returns null when the shared instance is a different SlotMachine type, since the as cast
        /// does not throw.
        /// </summary>
        public static GOGSlotMachine gogSlotMachine
        {
            get
            {
                return ms_oInstance as GOGSlotMachine;
            }
        }

        #endregion

        #region Private Field

        /// <summary>
        /// Returns null if reelPlayer is another type; every mask, sound and anticipation call in
        /// this class goes through it.
        /// </summary>
        private GOGSlotMachineReelPlayer gogReelPlayer
        {
            get
            {
                return reelPlayer as GOGSlotMachineReelPlayer;
            }
        }
        #endregion

        #region Protected Method

        /// <summary>
        /// Returns true at once. The actual request is made in OnShowMasksFinished after the masks
        /// finish showing. Clearing the last result and the bonus keeps data from the previous
        /// round from being read while this spin starts.
        /// </summary>
        protected override bool SpinRequest()
        {
            this.lastSpinResult = null;
			this.freeSpinBonus = null;

			M_State = EState.eSpinRequest;
			M_bIsFreeSpin = false;
            OnSpinFakeReels();
			return true;
		}
        #endregion

        #region Private Method

        /// <summary>
        /// Shared start of base and free spins: play the spin sound, then show the masks, which
        /// continues in OnShowMasksFinished.
        /// </summary>
        private void OnSpinFakeReels()
        {
            gogReelPlayer.OnPlayReelSpinSFX();
            SwitchMasks(true);        
        }

        /// <summary>
        /// Builds one flag per reel column that says whether that column's result holds a SCATTER
        /// symbol, and passes the flags to the reel player. When no reel is anticipated, every flag
        /// stays false.
        /// </summary>
        protected override void ApplyAnticipationBehaviours(List<int> lnAnticipation)
        {
            bool[] scatterSoundLogic = new bool[reelPlayer.Reels.Columns];
            byte i;
            for (i = 0; i < scatterSoundLogic.Length; i++)
            {
                scatterSoundLogic[i] = false;
            }

            if (lnAnticipation.Count > 0)
            {
                if (M_bIsFreeSpin)
                {
                    // MakeFreeSpinResult has already incremented M_iFreeSpinsPlayed, so the spin
                    // now on the reels is at index M_iFreeSpinsPlayed - 1.
                    for (i = 0; i < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels.Length; i++)
                    {
                        scatterSoundLogic[i] = CheckIsNeedScatterSound(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].Reels[i]);
                    }
                }
                else
                {
                    for (i = 0; i < lastSpinResult.SpinResult.Reels.Length; i++)
                    {
                        scatterSoundLogic[i] = CheckIsNeedScatterSound(lastSpinResult.SpinResult.Reels[i]);
                    }
                }
            }

            gogReelPlayer.SetAnticipationReelData(scatterSoundLogic);

        }

        /// <summary>
        /// True as soon as any row of the reel holds a symbol named exactly SCATTER.
        /// </summary>
        private bool CheckIsNeedScatterSound(Reel r)
        {
            for (byte i = 0; i < r.Symbols.Length; i++)
            {
                if (r.Symbols[i].Symbol.Equals("SCATTER"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both stop paths push the result symbols into the reels as their stop override before the
        /// base stop logic runs.
        /// </summary>
        protected override void OnQuickStop()
        {
            updateReelSymbols();
            base.OnQuickStop();
        }


        protected override void OnStop()
        {
            updateReelSymbols();
            base.OnStop();
        }

        /// <summary>
        /// In free spins this reads the spin just taken (index M_iFreeSpinsPlayed - 1), and in any
        /// other state the base result. The reel set has to be a GOGScrollingReelSet.
        /// </summary>
        private void updateReelSymbols()
        {
            if (M_State == EState.eFreeSpin)
            {
                StandardSpinSummary spinSummary = gogFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1];
                GOGScrollingReelSet reelSet = reelPlayer.Reels as GOGScrollingReelSet;
                reelSet.SetSymbols(spinSummary.Reels);
            }
            else
            {
                GOGScrollingReelSet reelSet = reelPlayer.Reels as GOGScrollingReelSet;
                reelSet.SetSymbols(lastSpinResult.SpinResult.Reels);

            }

        }

        /// <summary>
        /// Switches the background to its base state before the base class prepares the game.
        /// </summary>
        protected override void MakeBaseGameReady()
        {
            gogBackgroundController.SetGame(GOGBackgroundController.E_Status.eBase);
            base.MakeBaseGameReady();
        }

        /// <summary>
        /// Switches the background to its bonus state before the base class prepares free spins.
        /// </summary>
        protected override void MakeFreeSpinReady()
        {
            gogBackgroundController.SetGame(GOGBackgroundController.E_Status.eBonus);
            base.MakeFreeSpinReady();
        }
        /// <summary>
        /// Starts one free spin. It locks the spin button, ends any running win display and enters
        /// the same mask path as a base spin; OnShowMasksFinished then sees M_bIsFreeSpin and calls
        /// MakeFreeSpinResult instead of sending a request.
        /// </summary>
        protected override void DoFreeSpinLogic()
        {
            if (UISlotMachine != null)
                UISlotMachine.SetIsBtnSpinEnable(false);

            StopAllCoroutines();
            StopWinCycle();
            M_State = EState.eFreeSpin;
            M_bIsFreeSpin = true;

            OnSpinFakeReels();
        }

        /// <summary>
        /// Uses the precomputed result at M_iFreeSpinsPlayed, read before the increment, as the
        /// stop positions and adds its retrigger, then advances the counters. With 5 spins left and
        /// a retrigger of 16, the count goes to 21 and then to 20 once this spin is taken.
        /// </summary>
        private void MakeFreeSpinResult()
        {

            int i;
            // The loop length is the base result's reel count, so each free-spin summary needs at
            // least that many reels.
            for (i = 0; i < lastSpinResult.SpinResult.Reels.Length; i++)
            {
                Reel baseReel = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels[i];
                reelStopPositions[i] = baseReel.Symbols[0].ReelPosition - 1; // base game anticipation shows based on the first stop posisition. if the reel starts vertical  ,then the first symbol is in position "2". this is therefore a great way to regulate that
            }

            long retriggerAmount = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].RetriggerAmount;

            if (retriggerAmount > 0)
            {
                M_lFreeSpinCount += retriggerAmount;
            }

            ++M_iFreeSpinsPlayed;
            --M_lFreeSpinCount;
            // Subscribed for this spin only; OnReelSpinFinished removes it.
            reelPlayer.Reels.SpinComplete += OnReelSpinFinished;

            // The coroutines are started by name, so methods named FreeSpinStopDelay and
            // ReelStopDelay have to exist on this component.
            StartCoroutine("FreeSpinStopDelay");
            UnityEngine.Coroutine coroutine = StartCoroutine("ReelStopDelay");
        }

        /// <summary>
        /// Takes the place of the base handling: after the reels stop it only hides the masks, and
        /// the win presentation starts in OnHideMasksFinished.
        /// </summary>
        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            UISlotMachine.SetIsBtnSpinEnable(false);
            reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;
            SwitchMasks(false);
        }

        /// <summary>
        /// Each call adds one handler that removes itself when it fires, so calls must not overlap
        /// or two handlers would run.
        /// </summary>
        private void SwitchMasks(bool state)
        {
            if (state)
            {
                gogReelPlayer.onSwitchMasksComplete += OnShowMasksFinished;
            }
            else
            { 
                gogReelPlayer.onSwitchMasksComplete += OnHideMasksFinished;
            }

            gogReelPlayer.SwitchingMasks(state);
        }

        /// <summary>
        /// The reels start spinning only after the masks are shown. The base game then sends the
        /// spin request, while free spins take the next stored result.
        /// </summary>
        private void OnShowMasksFinished(object sender, System.EventArgs e)
        {
            gogReelPlayer.onSwitchMasksComplete -= OnShowMasksFinished;
            SpinReels();

            if (false == M_bIsFreeSpin)
            {
                bool isSpinStarted = DoSpinRequest();
            }
            else
            {
                MakeFreeSpinResult();
            }
        }

        /// <summary>
        /// Starts the win presentation once the masks are hidden. Free spins go to the staged
        /// rotation sequence. Base spins show the line win and then choose between free spins, auto
        /// spin or a return to betting.
        /// </summary>
        private void OnHideMasksFinished(object sender, System.EventArgs e)
        {
            gogReelPlayer.onSwitchMasksComplete -= OnHideMasksFinished;

            long totalSpinWinAward = 0;
            bool isRetrigger = false;


            if (M_bIsFreeSpin)
            {
                M_State = EState.eFreeSpinWinPresentation;
                totalSpinWinAward = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
                isRetrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;
                if (UISlotMachine != null)
                {

                    // Shows remaining over total: 7 spins left after 3 played displays 7/10.
                    UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount.ToString() + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true, false);
                }
                // Starts the four-stage sequence at the unrotated grid.
                rotationsCount = 4;
                WinOrRoate(GetCurrentPayLine());
            }
            else
            {
                M_State = EState.eWinPresentation;
                // Bonus winnings are removed from the base win shown here; ShowWin adds them back
                // spin by spin. A triggered bonus sets isRetrigger, so the win cycle still runs
                // even when there is no line win.
                totalSpinWinAward = lastSpinResult.SpinResult.TotalWin;
                if (lastSpinResult.SpinResult.Bonus != null)
                {
                    totalSpinWinAward -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
                    isRetrigger = true;
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                }
                else if (UISlotMachine != null)
                {
                    UISlotMachine.SetPlayerCanSpin(false);
                }

                // Any line win or triggered bonus goes through the win cycle, and OnCycleComplete
                // handles its end.
                if (totalSpinWinAward > 0 || isRetrigger)
                {
                    reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
                    StartWinCycle(totalSpinWinAward, TotalBetMoney);
                    UnityEngine.Coroutine createWinResultCoroutine = StartCoroutine(OnResultWin(0, totalSpinWinAward, false));

                    if (M_bIsFreeSpin)
                    {
                        if (isRetrigger)
                        {
                            dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify,
                                    freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
                        }

                        long newBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                        long freeSpinTotalAmount = 0;
                        for (int i = 0; i < M_iFreeSpinsPlayed; i++)
                        {
                            freeSpinTotalAmount += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                        }

                        newBalance += freeSpinTotalAmount;
                        MyInfo.Instance.Balance = newBalance;

                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetBounsCurrentWin(freeSpinTotalAmount.ToString(), true);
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
                        // The balance shown leaves out bonus winnings until the free spins add
                        // them.
                        MyInfo.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                    }
                }
                else
                {
                    // With no win and no bonus, PlayFreeSpin(true) decides whether a free spin
                    // starts; otherwise the round ends in auto spin or back in the betting state.
                    bool IsFreeSpinStarted = PlayFreeSpin(true);
                    if (IsFreeSpinStarted)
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
                    }
                    else
                    {

                        MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                        if (M_bIsFreeSpin)
                        {
                            if (UISlotMachine != null)
                                UISlotMachine.SetIsBtnSpinEnable(false);
                            StopFreeSpins();
                        }
                        else if (!PlayAutoSpin())
                        {
                            M_State = EState.eBet;
                            if (UISlotMachine != null)
                            {
                                UISlotMachine.SetPlayerCanSpin(false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used only in free spins. A stage with no paying lines still shows a win when the spin
        /// has scatter wins and rotations remain, by passing an empty payline array; otherwise the
        /// stage goes straight on to the next rotation or spin. After the last rotation
        /// rotationsCount is 0, GetCurrentPayLine returns null, and this path moves on to the next
        /// spin.
        /// </summary>
        private void WinOrRoate(PaylineData[] paylines)
        {
            if (null == paylines || paylines.Length <= 0)
            {
                if (freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins != null && rotationsCount > 0)
                {
                    paylines = new PaylineData[0];
                }
                else
                {
                    RoateOrNextSpin();
                    return;
                }
            }

            SetWin(paylines);

        }

        /// <summary>
        /// While stages remain, the next rotation starts after 0.3 seconds. At 0 the next free spin
        /// starts, or the balance is set from the result and the free spins stop.
        /// </summary>
        private void RoateOrNextSpin()
        {

            if (rotationsCount > 0)
            {
                Invoke("Rotate", 0.3f);
            }
            else
            {
                bool IsFreeSpinStarted = PlayFreeSpin(true);
                if (IsFreeSpinStarted)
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
                }
                else
                {

                    MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                    if (M_bIsFreeSpin)
                    {
                        if (UISlotMachine != null)
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        StopFreeSpins();
                    }
                }

            }

        }

        /// <summary>
        /// Subscribes for one rotation. OnRotationsFinished then lowers the count and shows the win
        /// of the stage just reached.
        /// </summary>
        private void Rotate()
        {
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);
            gogBackgroundController.OnRotationFinishedEvent += OnRotationsFinished;
            // The id is 1 to 4 for the four rotations, because rotationsCount is 4, 3, 2 or 1 here.
            gogBackgroundController.DoFreeSpinLogic(5 - rotationsCount);
        }

        private void OnRotationsFinished(object sender, System.EventArgs e)
        {
            gogBackgroundController.OnRotationFinishedEvent -= OnRotationsFinished;
            rotationsCount -= 1;
            WinOrRoate(GetCurrentPayLine());
        }

        /// <summary>
        /// Turns each payline clockwise once for every rotation done so far: a count of 3 gives one
        /// turn and a count of 1 gives three. The array elements are replaced, and the array
        /// becomes the spin's LineWins before ShowWin runs.
        /// </summary>
        private void SetWin(PaylineData[] paylines)
        {
            for (int i = 0; i < 4 - rotationsCount; i++)
            {
                for (int j = 0; j < paylines.Length; j++)
                {
                    paylines[j] = Rotate(paylines[j], true);
                }
            }

            freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].LineWins = paylines;

            ShowWin();
        }

        /// <summary>
        /// For clockwise, entry i, symbol j moves to entry n-1-j, symbol i, where n is the symbol
        /// count; otherwise it moves to entry j, symbol n-1-i. In a 3x3 grid turned clockwise,
        /// (0,0) goes to (2,0) and (0,2) goes to (0,0). The grid has to be square, because symbol
        /// counts are used as entry indices.
        /// </summary>
        private PaylineData Rotate(PaylineData paylineToRotate, bool clockwise)
        {
            PaylineData rotated = paylineToRotate.Clone();
            for (int i = 0; i < paylineToRotate.Configuration.Length; i++)
            {
                for (int j = 0; j < paylineToRotate.Configuration[i].Symbols.Length; j++)
                {
                    if (clockwise)
                    {
                        rotated.Configuration[paylineToRotate.Configuration[i].Symbols.Length - 1 - j].Symbols[i] = paylineToRotate.Configuration[i].Symbols[j];
                    }
                    else
                    {
                        rotated.Configuration[j].Symbols[paylineToRotate.Configuration[i].Symbols.Length - 1 - i] = paylineToRotate.Configuration[i].Symbols[j];
                    }

                }
            }

            return rotated;
        }

        /// <summary>
        /// Picks the payline for the current count: 4 is unrotated, and 3 down to 1 are the three
        /// rotations. Any other count returns null, which ends the stages in WinOrRoate.
        /// </summary>
        private PaylineData[] GetCurrentPayLine()
        {
            switch (rotationsCount)
            {
                case 4:
                    return gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed - 1].FirstPayline;
                case 3:
                    return gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed - 1].FirstRotationPayline;
                case 2:
                    return gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed - 1].SecondRotationPayline;
                case 1:
                    return gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed - 1].ThirdRotationPayline;
                default:
                    return null;
            }
        }


        /// <summary>
        /// The stage win is its RoateWin entry plus the spin's scatter prizes, which are counted
        /// again at every stage.
        /// </summary>
        private void ShowWin()
        {
            long totalWin = gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed - 1].RoateWin[4 - rotationsCount];

            bool isRetrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;

            if (freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins != null)
            foreach (ScatterWin scatter in freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins)
            {
                totalWin += scatter.Prize;
            }
            reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
            StartWinCycle(totalWin, TotalBetMoney);
            UnityEngine.Coroutine createWinResultCoroutine = StartCoroutine(OnResultWin(0, totalWin, false));


            // rotationsCount is 4 only at the first stage, so the retrigger notice shows once per
            // free spin.
            if (isRetrigger && rotationsCount > 3)
            {
				dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify,
						freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
            }

            // The balance is rebuilt at each stage rather than accumulated. It starts from the
            // result balance minus all bonus and scatter wins, then adds the wins of earlier free
            // spins, this spin's stage wins so far and its scatter prizes. At rotationsCount 3 the
            // second loop adds RoateWin[0] and RoateWin[1].
            long newBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins- lastSpinResult.SpinResult.TotalScatterWins;
            long freeSpinTotalAmount = 0;
            for (int i = 0; i < M_iFreeSpinsPlayed-1; i++)
            {
                freeSpinTotalAmount += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
            }
            for (int i = 0; i < 4 - rotationsCount+1; i++)
            {
                freeSpinTotalAmount += gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed-1].RoateWin[i];
            }
            if (gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed - 1].ScatterWins != null)
            foreach (ScatterWin scatter in gogFreeSpinProperties.BonusSpins[M_iFreeSpinsPlayed - 1].ScatterWins)
            {
                freeSpinTotalAmount += scatter.Prize;
            }

            newBalance += freeSpinTotalAmount;
            MyInfo.Instance.Balance = newBalance;

            if (UISlotMachine != null)
            {
                UISlotMachine.SetBounsCurrentWin(freeSpinTotalAmount.ToString(), true);
            }
        }

        /// <summary>
        /// In free spins a finished win cycle moves the stage sequence on instead of running the
        /// base handling.
        /// </summary>
        protected override void OnCycleComplete(object sender, System.EventArgs e)
        {
            reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;
            if (M_bIsFreeSpin)
            {
                StopAllCoroutines();
                StopWinCycle();
                RoateOrNextSpin();
            }
            else
            {
                base.OnCycleComplete(sender, e);
            }
        }
        #endregion 
    }
}
