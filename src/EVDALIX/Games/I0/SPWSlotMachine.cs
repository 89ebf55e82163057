/*
 * Runs one slot game on top of a generic SlotMachine base. It turns server spin responses into
 * reel symbols, anticipation delays, win presentation, balance updates and a free-spin bonus. A
 * spin goes OnSpin → server callback OnSpinComplete → reel stop (OnStop or OnQuickStop push the
 * server symbols) → OnReelSpinFinished → OnCycleComplete, and each handler is attached just before
 * its step and detaches itself inside it. During free spins, an expanding-wild result adds a reel
 * slide: OnReelSpinFinished stores nWin and bTriggerBonus and returns, and OnReelSlideComplete
 * finishes the same win and balance work later. Free-spin state lives in spwFreeSpinProperties,
 * which SetFreeSpinBonusData also makes the base freeSpinBonus.
 */
using Genesis;
using System;
using System.Collections.Generic;
using UnityEngine;

using Audio = Genesis.Audio;
using Events = Genesis.M4.Events;

namespace EVDALIX.Games.I0
{
    using DataPool = EVDALIX.DataPool;
    using Vibration = EVDALIX.Vibration;
    using Web = Genesis.M4.Web;

	using M4 = Genesis.M4;

    using BusinessReel = Genesis.M4.BusinessLogic.Reel;
    using BusinessReelSymbol = Genesis.M4.BusinessLogic.ReelSymbol;


    [AddComponentMenu("EVDALIX/SLOTS/I0/I013/SlotMachine")]
    public class SPWSlotMachine : SlotMachine
    {
        [SerializeField]
        private SPWBackgroundController spwBackgroundController;
        /// <summary>
        /// Parsed free-spin bonus, set by SetFreeSpinBonusData; indexing it by M_iFreeSpinsPlayed -
        /// 1 gives the current free spin's reels and wins.
        /// </summary>
        private SPWFreeSpinProperties spwFreeSpinProperties;
        private SPWSlotDialogMessage spwDialogMessage;
        /// <summary>
        /// Win amount worked out in OnReelSpinFinished and kept so that OnReelSlideComplete can
        /// present it after an expanding-wild slide.
        /// </summary>
        private long nWin;
        /// <summary>
        /// Whether a bonus start or retrigger is announced; worked out alongside nWin and kept for
        /// the same deferred use.
        /// </summary>
        private bool bTriggerBonus;

        /// <summary>
        /// Set by findWild when the triggering reels hold an expanding wild; checkWildEvent only
        /// searches for wilds while it is expanding.
        /// </summary>
        private wildEvent wildStat;
        private enum wildEvent
        {
            none,
            expanding
        }

        protected override string GameInitName
        {
            get
            {
                return "SW_M4_V1";
            }
        }





        /// <summary>
        /// The order matters: the previous win cycle is stopped before the spin sound starts and
        /// before the base spin begins.
        /// </summary>
        protected override void OnSpin()
        {
            StopWinCycle();

            playSpinAudio();

            base.OnSpin();

        }


        private void playSpinAudio()
        {
            Audio.AudioManager am = Audio.AudioManager.Get();

            if (null != am)
            {
                // A sound that is still playing is stopped first, so each spin starts the spin
                // sound afresh.
                if (am.IsPlaying("SpinReels.1"))
                {
                    am.StopSound("SpinReels.1");
                }

                am.Play("SpinReels.1");
            }

        }

        /// <summary>
        /// Null when there is no reel player or when it is not an SPWSlotMachineReelPlayer, because
        /// "as" yields null on a type mismatch.
        /// </summary>
        protected SPWSlotMachineReelPlayer spwReelPlayer
        {
            get
            {
                if (reelPlayer != null)
                    {
                        return this.reelPlayer as SPWSlotMachineReelPlayer;
                    }

                    return null;
            }
        }

        /// <summary>
        /// Server symbols are written into the reel set before the base class stops the reels;
        /// OnStop below does the same.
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
        /// Chooses where the symbols come from by state: during free spins, the current free-spin
        /// summary; otherwise, the last server spin result. It then marks the wilds, and does
        /// nothing past the lookup when the reel player is not the SPW type.
        /// </summary>
        private void updateReelSymbols()
        {
            switch(M_State)
            {
                case SlotMachine.EState.eFreeSpin:
                    {
                        // Requires M_iFreeSpinsPlayed to be at least 1, because the summary for
                        // the spin in progress sits at M_iFreeSpinsPlayed - 1; after 3 played
                        // spins it reads index 2.
                        SPWSpinSummary spinSummaryResult = this.spwFreeSpinProperties.SpinSummaries[base.M_iFreeSpinsPlayed - 1];
                        if(this.spwReelPlayer !=null)
                        {
                            spwReelPlayer.SetSymbols(spinSummaryResult.Reels);
                            anticipationEffect(spinSummaryResult.Reels);
                        }
                    }
                    break;
                default:
                    {
                        if (this.spwReelPlayer != null)
                        {
                            spwReelPlayer.SetSymbols(lastSpinResult.SpinResult.Reels);
                            anticipationEffect(lastSpinResult.SpinResult.Reels);
                        }
                        
                        break;
                    }
            }
        }

        /// <summary>
        /// Walks a fixed window of 5 reels by 3 rows and numbers each wild in reel-then-row order.
        /// For wilds at reel 1 row 2 and reel 3 row 0, it calls findReelSet(1, 2, 0) and then
        /// findReelSet(3, 0, 1).
        /// </summary>
        private void anticipationEffect(BusinessReel[] reel)
        {
            int count = 0;
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    // A symbol counts as wild only if its name contains "WILD" or "wild"; other
                    // casings such as "Wild" are skipped.
                    if (!reel[x].Symbols[y].Symbol.Contains("WILD") && !reel[x].Symbols[y].Symbol.Contains("wild"))
                    {
                        continue;
                    }

                    spwReelPlayer.findReelSet(x, y, count);

                    count++;
                    
                }


            }
        }

        /// <summary>
        /// Resets wildStat, registers each wild in the 5x3 window with the dialog message, and sets
        /// wildStat to expanding if any name contains "WILD_Expanding". OnCycleComplete runs it on
        /// the triggering reels before free spins start.
        /// </summary>
        private void findWild(BusinessReel[] reel)
        {
            this.wildStat = wildEvent.none;
            spwDialogMessage = this.dialogMessage as SPWSlotDialogMessage;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (!reel[i].Symbols[j].Symbol.Contains("WILD") && !reel[i].Symbols[j].Symbol.Contains("wild"))
                    {
                        continue;
                    }

                    spwDialogMessage.setWilds(reel[i].Symbols[j].Symbol,i,j);

                    if (reel[i].Symbols[j].Symbol.Contains("WILD_Expanding"))
                    {
                        wildStat = wildEvent.expanding;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when it has started an expanding-wild slide for the current free spin, so
        /// the caller must stop and wait for OnReelSlideComplete. Returns false when wildStat is
        /// none or when no symbol in the 5x3 window contains wildName.
        /// </summary>
        private bool checkWildEvent(string wildName)
        {
            BusinessReel[] reelArray = spwFreeSpinProperties.SpinSummaries[base.M_iFreeSpinsPlayed - 1].Reels;


            List<I013.SPWSymbolProperties> listWildSymbols = new List<I013.SPWSymbolProperties>();

            if (wildStat == wildEvent.expanding)
            {
                for (int x = 0; x < 5; x++)
                {
                    for (int y = 0; y < 3; y++)
                    {
                        if (!reelArray[x].Symbols[y].Symbol.Contains(wildName))
                        {
                            continue;
                        }
                        listWildSymbols.Add(new I013.SPWSymbolProperties(x,y,wildName));
                    }
                }
            }

            if (listWildSymbols.Count > 0)
            {
                // The handler is attached before the slide starts and detaches itself when it
                // runs, so each slide finishes the win flow only once.
                spwReelPlayer.OnReelSlideComplete += OnReelSlideComplete;
                spwReelPlayer.fsWildEvent(listWildSymbols);
                listWildSymbols.Clear();
                return true;
            }

            else
            {
                return false;
            }
        }

        /// <summary>
        /// Anticipation here only lengthens one reel's stop delay. A null reel set, or an index
        /// past the last reel, logs a warning and adds nothing.
        /// </summary>
        protected override void ApplyParticleAnticipationHelper(Genesis.Presentation.Reels.ScrollingReelSet reels, int nReelIndex, int nMultiplier, string sAnticipateSound)
        {
            if (null == reels || reels.Reels == null || reels.Reels.Count <= nReelIndex)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > INVALID Anticipation");
                return;
            }

            Genesis.Presentation.Reels.Reel reel = reels.Reels[nReelIndex];
            // Worked example: a stop delay of 0.4, nMultiplier 2 and AnticipationTimePerReel 0.5
            // give 0.4 + 2 * 0.5 = 1.4.
            float fAnticipationDelay = reels.StopDelays[nReelIndex] + nMultiplier * AnticipationTimePerReel;
            Genesis.Presentation.Reels.Behaviours.AnticipationBehaviour ant = reel.AddBehaviour<Genesis.Presentation.Reels.Behaviours.AnticipationBehaviour>();
            ant.NewStopDelay = fAnticipationDelay;
        }

        /// <summary>
        /// Returns the indexes of reels to anticipate; null reels give null. A reel qualifies when
        /// the wilds on the reels before it reach one less than the minimum for the current mode,
        /// and the minimum can still be reached with the reels left. Wilds on the reel itself are
        /// counted only after its own check.
        /// </summary>
        protected override List<int> GetAnticipation(BusinessReel[] reels)
		{
			if(null == reels)
			{
				return null;
			}

			List<int> list = new List<int>();
            int wildCount = 0;
            for (int i = 0; i < reels.Length; i++)
			{
				List<string> anticipateFreeSpinSymbol = null;
				BusinessReel reel = reels[i];
                bool bTrue = false;
                if (M_bIsFreeSpin)
                {
                    // Worked example with a minimum of 3 and 5 reels: two wilds seen before reel 2
                    // give 2 >= 2, and 3 - 2 = 1 is not greater than 5 - 2 = 3. So reel 2 is
                    // added, and each later reel is added as well.
                    bTrue = wildCount >= iBonusAnticipationMinCounter - 1 && !(iBonusAnticipationMinCounter - wildCount > reels.Length - (i));
                }
                else
                {
                    bTrue = wildCount >= iBaseAnticipationMinCounter - 1 && !(iBaseAnticipationMinCounter - wildCount > reels.Length - (i));
                }

                if (bTrue)
				{
					if(null == anticipateFreeSpinSymbol)
					{
						anticipateFreeSpinSymbol = new List<string>();
					}
					list.Add(i);
				}

                // Every symbol on the reel is counted, not a fixed number of rows, so one reel
                // holding two wilds adds 2.
                foreach (Genesis.M4.BusinessLogic.ReelSymbol innerReel in reel.Symbols)
				{
                    
					if(innerReel.Symbol.Contains("wild") || innerReel.Symbol.Contains("WILD"))
					{
                        wildCount++;
					}


                }
			}
			return list;
		}

        /// <summary>
        /// Handles the server response: it detaches itself from the web client event, stores the
        /// response, rewrites it when a free-spin bonus is present, sets the state and waits for
        /// the reels to finish.
        /// </summary>
        protected override void OnSpinComplete(object sender, Events.SpinResponseEvent e)
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetPlayerStop();
            }

            Web.Client.EvsaVoClient.Instance.spinCompleted -= OnSpinComplete;

            this.lastSpinResult = null;
            this.lastSpinResult = e.response;

            if (this.lastSpinResult.SpinResult.Bonus != null && this.lastSpinResult.SpinResult.Bonus.BonusData != null && this.lastSpinResult.SpinResult.Bonus.BonusData.Length > 0)
            {
                for (int index = 0; index < this.lastSpinResult.SpinResult.Bonus.BonusData.Length; index++)
                {
                    M4.BusinessLogic.BonusData bonusData = this.lastSpinResult.SpinResult.Bonus.BonusData[index];

                    // Only bonus entries of this type are processed and the rest are skipped. The
                    // spin's shown reels and line wins are taken from SpinResult[0] inside the
                    // bonus properties.
                    if (bonusData.BonusType.Equals("SW-SPIN"))
                    {
                        SPWFreeSpinProperties freeSpinProperties = bonusData.Properties.PopulateArtifact<SPWFreeSpinProperties>();
                        freeSpinProperties.SpinResult[0].InitSpinResult();

                        this.lastSpinResult.SpinResult.Reels = freeSpinProperties.SpinResult[0].Reels;
                        this.lastSpinResult.SpinResult.ReelWins = freeSpinProperties.SpinResult[0].ReelWins;
                        this.lastSpinResult.SpinResult.TotalLineWins = freeSpinProperties.SpinResult[0].TotalLineWins;
                        // The line win moved into TotalLineWins is taken out of both bonus totals,
                        // so it is not counted again as bonus. Both lines subtract the same value,
                        // because TotalLineWins was just set from it.
                        this.lastSpinResult.SpinResult.TotalBonusWins -= freeSpinProperties.SpinResult[0].TotalLineWins;
                        this.lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound -= this.lastSpinResult.SpinResult.TotalLineWins;

                        for (int reelIndex = 0; reelIndex < this.lastSpinResult.SpinResult.Reels.Length; reelIndex++)
                        {
                            M4.BusinessLogic.Reel reel = this.lastSpinResult.SpinResult.Reels[reelIndex];
                            // Each stop position is one less than the top symbol's ReelPosition;
                            // for example, ReelPosition 12 stops the reel at 11.
                            this.reelStopPositions[reelIndex] = reel.Symbols[0].ReelPosition - 1;
                        }

                        // Free-spin state is set only when the bonus awards spins.
                        // SetFreeSpinBonusData reads BonusData[0], and the played counter restarts
                        // at 0.
                        if (freeSpinProperties.TotalBonusSpins > 0)
                        {
                            this.SetFreeSpinBonusData();

                            this.M_lFreeSpinCount = this.freeSpinBonus.FreeSpins;
                            this.M_iFreeSpinsPlayed = 0;
                        }


                    }
                    else
                        continue;
                }
            }

            // The state follows M_bIsFreeSpin, which this method does not change.
            this.M_State = this.M_bIsFreeSpin ? SlotMachine.EState.eFreeSpin : SlotMachine.EState.eSpin;

            this.reelPlayer.Reels.SpinComplete += OnReelSpinFinished;
            // When bIsWaitResultTimeout is set, all reels are stopped here, straight after the
            // result is stored.
            if (this.bIsWaitResultTimeout) this.StopAllReels();
        }

        /// <summary>
        /// Runs once per reel-set stop. It works out the win and bonus flag and updates the
        /// free-spin counter. It then presents the win, hands over to an expanding-wild slide, or
        /// moves on to the next spin or the bet state.
        /// </summary>
        protected override void OnReelSpinFinished(object sender, Genesis.Presentation.Reels.Events.ReelSetSpinCompleteEvent e)
        {
            this.reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;

            this.nWin = 0;
            // True whenever freeSpinBonus is set; during free spins it is then replaced by whether
            // this spin retriggered.
            this.bTriggerBonus = this.IsTriggerBonus();
            if (this.M_bIsFreeSpin)
            {
                this.M_State = SlotMachine.EState.eFreeSpinWinPresentation;

                this.nWin = (long)freeSpinBonus.SpinSummaries[base.M_iFreeSpinsPlayed - 1].TotalWonThisRound;

                this.bTriggerBonus = freeSpinBonus.SpinSummaries[base.M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;

                if (null != this.UISlotMachine)
                {
                    // The counter shows remaining/total; for example, 7 left and 3 played gives
                    // "7/10".
                    this.UISlotMachine.SetFreeSpinCounter(this.M_lFreeSpinCount + "/" + (this.M_lFreeSpinCount + this.M_iFreeSpinsPlayed), true);
                }

                // Returning here leaves nWin and bTriggerBonus for OnReelSlideComplete, which runs
                // when the slide ends.
                if (checkWildEvent("WILD_Expanding"))
                {
                    return;
                }
            }
            else
            {
                this.M_State = SlotMachine.EState.eWinPresentation;

                this.nWin = this.lastSpinResult.SpinResult.TotalWin;

                if (this.bTriggerBonus)
                {
                    // On a triggering base spin, the bonus part of TotalWin is removed so that
                    // only the line win is shown; TotalWin 500 with a 300 bonus shows 200.
                    this.nWin -= this.lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;

                    if (null != this.UISlotMachine)
                    {
                        this.UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                }
                else
                {
                    if (null != this.UISlotMachine)
                    {
                        this.UISlotMachine.SetPlayerCanSpin(false);
                    }
                }
            }

            // A win cycle runs when there is a win or a bonus to announce. OnCycleComplete,
            // attached here, chooses the next step when the cycle ends.
            if (this.nWin > 0 || this.bTriggerBonus)
            {
                this.reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
                this.StartWinCycle(this.nWin, this.TotalBetMoney);

                base.StartCoroutine(this.OnResultWin(0, this.nWin, false));

                if (this.M_bIsFreeSpin)
                {
                    if (this.bTriggerBonus)
                    {
                        if (this.dialogMessage != null)
                            this.dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, this.freeSpinBonus.SpinSummaries[base.M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
                    }


                    // The balance during free spins is the balance without bonus wins plus the
                    // wins of the spins played so far; after two spins winning 50 and 70, 1000 -
                    // 300 + 120 gives 820.
                    long currentBalance = this.lastSpinResult.CurrentBalance - this.lastSpinResult.SpinResult.TotalBonusWins;

                    long nowBonusTotalWinThisRound = 0;

                    for (int i = 0; i < base.M_iFreeSpinsPlayed; i++)
                    {
                        nowBonusTotalWinThisRound += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                    }

                    currentBalance += nowBonusTotalWinThisRound;
                    DataPool.MyInfo.Instance.Balance = currentBalance;

                    if (null != this.UISlotMachine)
                    {
                        this.UISlotMachine.SetBounsCurrentWin(nowBonusTotalWinThisRound.ToString(), true);

                        if (this.M_lFreeSpinCount > 0)
                        {
                            this.UISlotMachine.SetPlayerCanSpin(true);
                        }
                        else
                        {
                            this.UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                    }
                }
                else
                {
                    DataPool.MyInfo.Instance.Balance = this.lastSpinResult.CurrentBalance - this.lastSpinResult.SpinResult.TotalBonusWins;
                }

            }
            else
            {
                // If PlayFreeSpin(false) returns true, it has taken over the flow and nothing else
                // runs here.
                if (this.PlayFreeSpin(false))
                    return;

                DataPool.MyInfo.Instance.Balance = this.lastSpinResult.CurrentBalance;
                if (this.M_bIsFreeSpin)
                {
                    if (null != this.UISlotMachine)
                    {
                        this.UISlotMachine.SetIsBtnSpinEnable(false);
                    }

                    this.StopFreeSpins();
                }
                else
                {
                    if (!this.PlayAutoSpin())
                    {
                        this.M_State = SlotMachine.EState.eBet;

                        if (null != this.UISlotMachine)
                        {
                            this.UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finishes an expanding-wild free spin after the slide ends, using the nWin and
        /// bTriggerBonus stored by OnReelSpinFinished. It detaches itself first, so one slide
        /// drives it once.
        /// </summary>
        private void OnReelSlideComplete(object sender, EventArgs e)
        {
            spwReelPlayer.OnReelSlideComplete -= OnReelSlideComplete;
            if (this.nWin > 0 || this.bTriggerBonus)
            {
                this.reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
                this.StartWinCycle(this.nWin, this.TotalBetMoney);

                Coroutine rollUpCoroutine = base.StartCoroutine(this.OnResultWin(0, this.nWin, false));

                if (this.M_bIsFreeSpin)
                {
                    if (this.bTriggerBonus)
                    {
                        if (this.dialogMessage != null)
                            this.dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, this.freeSpinBonus.SpinSummaries[base.M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
                    }


                    long currentBalance = this.lastSpinResult.CurrentBalance - this.lastSpinResult.SpinResult.TotalBonusWins;

                    long nowBonusTotalWinThisRound = 0;

                    for (int i = 0; i < base.M_iFreeSpinsPlayed; i++)
                    {
                        nowBonusTotalWinThisRound += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                    }

                    currentBalance += nowBonusTotalWinThisRound;
                    DataPool.MyInfo.Instance.Balance = currentBalance;

                    if (null != this.UISlotMachine)
                    {
                        this.UISlotMachine.SetBounsCurrentWin(nowBonusTotalWinThisRound.ToString(), true);

                        if (this.M_lFreeSpinCount > 0)
                        {
                            this.UISlotMachine.SetPlayerCanSpin(true);
                        }
                        else
                        {
                            this.UISlotMachine.SetIsBtnSpinEnable(false);
                        }
                    }
                }
                else
                {
                    DataPool.MyInfo.Instance.Balance = this.lastSpinResult.CurrentBalance - this.lastSpinResult.SpinResult.TotalBonusWins;
                }

            }
            else
            {
                if (this.PlayFreeSpin(false))
                    return;

                DataPool.MyInfo.Instance.Balance = this.lastSpinResult.CurrentBalance;
                if (this.M_bIsFreeSpin)
                {
                    if (null != this.UISlotMachine)
                    {
                        this.UISlotMachine.SetIsBtnSpinEnable(false);
                    }

                    // Here free spins stop only when none remain, whereas the matching no-win path
                    // in OnReelSpinFinished calls StopFreeSpins without checking the count.
                    if (this.M_lFreeSpinCount == 0)
                    {
                        this.StopFreeSpins();
                    }
                }
                else
                {
                    if (!this.PlayAutoSpin())
                    {
                        this.M_State = SlotMachine.EState.eBet;

                        if (null != this.UISlotMachine)
                        {
                            this.UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the next step after a win cycle: the next free spin, the end of free spins, the
        /// bonus intro after a triggering base spin, an auto spin, or the bet state.
        /// </summary>
        protected override void OnCycleComplete(object sender, EventArgs e)
        {
            reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;

            if (this.M_bIsFreeSpin)
            {
                if (this.M_lFreeSpinCount > 0)
                {
                    if (!this.PlayFreeSpin(false))
                    {
                        // If PlayFreeSpin fails while the state is already eFreeSpin, the state is
                        // left as it is; otherwise play returns to betting with spin enabled.
                        if (this.M_State == EState.eFreeSpin)
                            return;

                        this.M_State = EState.eBet;

                        if (null != this.UISlotMachine)
                        {
                            this.UISlotMachine.SetPlayerCanSpin(true);
                        }

                        return;
                    }
                }
                else
                {
                    this.StopFreeSpins();
                }
            }
            else
            {
                bool bTrigger = this.IsTriggerBonus();
                if (bTrigger)
                {
                    this.M_State = SlotMachine.EState.eFreeSpinIntro;

                    if (null != this.UISlotMachine)
                    {
                        this.UISlotMachine.SetIsBtnSpinEnable(false);
                    }

                    // Wilds are registered and wildStat is set from the triggering reels before
                    // free spins start, because checkWildEvent relies on wildStat later.
                    findWild(this.lastSpinResult.SpinResult.Reels);

                    this.StartFreeSpins();
                }
                else
                {
                    if (!this.PlayAutoSpin())
                    {
                        this.M_State = SlotMachine.EState.eBet;

                        if (null != this.UISlotMachine)
                        {
                            this.UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs a dialog message. Play is then driven by its button handler StartingFreeSpins and
        /// its scene-transition callback MakeFreeSpinReady, both attached before the dialog is
        /// shown.
        /// </summary>
        protected override void StartFreeSpins()
        {
            if (this.dialogMessage != null)
            {
                SPWStartBonusAudio();
                this.dialogMessage.OnBtnClecked += StartingFreeSpins;
                this.dialogMessage.OnSencetransitionCallback += MakeFreeSpinReady;
                this.dialogMessage.ShowDialogMessage(E_DialogStatus.GetFreeSpinNotify, this.freeSpinBonus.FreeSpins.ToString());
            }
        }

        private void SPWStartBonusAudio()
        {
            Audio.AudioManager am = Audio.AudioManager.Get();
            if (null != am)
            {
                am.PlayBonusBGM();
            }
        }


        /// <summary>
        /// Left empty so the base audio setup does not run; bonus music starts from
        /// SPWStartBonusAudio in StartFreeSpins instead.
        /// </summary>
        protected override void SetBonusGameAudio()
        {
           
        }

        /// <summary>
        /// Parses BonusData[0], runs InitProperties, and gives the same object to freeSpinBonus, so
        /// this class and the base read one set of summaries.
        /// </summary>
        protected override void SetFreeSpinBonusData()
        {
            this.spwFreeSpinProperties = this.lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<SPWFreeSpinProperties>();
            this.spwFreeSpinProperties.InitProperties();
            this.freeSpinBonus = this.spwFreeSpinProperties;
        }

        /// <summary>
        /// True while freeSpinBonus is non-null, however many free spins remain.
        /// </summary>
        private bool IsTriggerBonus()
        {
            if (this.freeSpinBonus != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The background is switched before the base readiness work, both here and in
        /// MakeFreeSpinReady.
        /// </summary>
        protected override void MakeBaseGameReady()
        {
            this.spwBackgroundController.SetBaseGame();
            base.MakeBaseGameReady();
        }
      

        protected override void MakeFreeSpinReady()
        {
            this.spwBackgroundController.SetBounsGame();
            base.MakeFreeSpinReady();
        }
    }
}
