/*
 * Runs this game's slot flow, including a start-up gate, bonus selection and free spins. Base
 * initialisation waits until the intro panel has closed and the bonus selector's reel formation
 * has finished; an init event that arrives earlier is saved and replayed then. A base spin whose
 * first scatter win has at least three symbols subscribes to the bonus selector, runs the win
 * cycle, and on cycle completion sends feature run requests. The feature response then replaces
 * lastSpinResult and supplies the free spin summaries. Each free spin reads its stop positions and
 * locked symbols from those summaries, indexed by M_iFreeSpinsPlayed, while M_lFreeSpinCount
 * tracks the spins remaining.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Events = Genesis.M4.Events;
using Reels = Genesis.Presentation.Reels;
using BusinessLogic = Genesis.M4.BusinessLogic;

using EVDALIX;
using EVDALIX.DataPool;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I008/SlotMachine")]
    public class MysticSlotMachine : SlotMachine
    {
        /// <summary>
        /// Drives the bonus intro, the feature data, the chosen symbol and the reel formation;
        /// every handler subscribed to it unsubscribes itself, so each subscription fires once.
        /// </summary>
        [SerializeField]
        private I008.MysticBonusSelector BonusSelector;

        [SerializeField]
        private I008.IntroPanel IntroPanel;

        /// <summary>
        /// Becomes true only in OnReelFormationFinished; until then OnInit just stores its event
        /// and returns.
        /// </summary>
        private bool introPanelClosed;
        /// <summary>
        /// Holds the latest init event so it can be replayed once the intro sequence finishes.
        /// </summary>
        private Events.InitEvent savedInitEvent;
        /// <summary>
        /// Built from the feature response and also assigned to freeSpinBonus; updateReelSymbols
        /// reads its summaries during free spins.
        /// </summary>
        private I008.MysticFreeSpinProperties mysticFreeSpinProperties;

        #region "General Overrides"

        protected override string GameInitName { get { return "MYSTICMONK_M4_V1_RECORDER"; } }

        /// <summary>
        /// True only when the last result's state lists at least one playable feature; every link
        /// in the chain is null-checked, so a result without state gives false instead of throwing.
        /// </summary>
        private bool HasBeenTriggerBonus { get { return (this.lastSpinResult.SpinResult.State != null && this.lastSpinResult.SpinResult.State.PlayableFeatures != null && this.lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures != null && this.lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures.Count() > 0); } }

        protected override void Start()
        {
            base.Start();
            if (!Application.isPlaying) { return; }

            // Closing the panel starts the chain panel, then reel formation, then OnInit that lets
            // base initialisation run.
            IntroPanel.OnClosed += this.OnIntroPanelClosed;
        }

        protected override void Startup()
        {
            base.Startup();

            if(UISlotMachine != null)
            {
                // The spin button is disabled at start-up, before any init has been processed.
                UISlotMachine.SetIsBtnSpinEnable(false);
            }
        }

        private void OnIntroPanelClosed()
        {
            // The handler is subscribed before the formation plays, so a finish raised during
            // PlayEnterBonusGame is still caught.
            BonusSelector.OnReelFormationFinished += this.OnReelFormationFinished;
            BonusSelector.PlayEnterBonusGame();
        }

        private void OnReelFormationFinished()
        {
            BonusSelector.OnReelFormationFinished -= this.OnReelFormationFinished;
            introPanelClosed = true;

            // If the init event came in while the intro was open, it is replayed now; otherwise
            // the next OnInit goes straight through because the flag is set.
            if(savedInitEvent != null)
            {
                OnInit(null, savedInitEvent);
            }
        }

        protected override void OnInit(object sender, Events.InitEvent e)
        {
            // The event is stored before the gate check, so an early event is kept for replay.
            savedInitEvent = e;
            if(!introPanelClosed) { return; }

            base.OnInit(sender, e);

            // The cast assumes the reel set is a MysticScrollingReelSet; the reels are hidden only
            // after base initialisation.
            var reels = this.ReelPlayer.Reels as MysticScrollingReelSet;
            reels.HideReels();

            if(UISlotMachine != null)
            {
                UISlotMachine.SetPlayerCanSpin(false);
            }
        }

        protected override void OnReelSpinFinished(object sender, Reels.Events.ReelSetSpinCompleteEvent e)
        {
            // The handler removes itself, so each spin's completion is handled once.
            this.reelPlayer.Reels.SpinComplete -= this.OnReelSpinFinished;

            long totalWin = 0;
            this.M_State = EState.eWinPresentation;

            totalWin = lastSpinResult.SpinResult.TotalWin;

            if (IsBaseSpinTriggeredBonus())
            {
                if(UISlotMachine != null)
                {
                    UISlotMachine.SetIsBtnSpinEnable(false);   
                }

                // These selector events are raised later, after OnCycleComplete has started the
                // bonus selector.
                BonusSelector.OnReceiveFeatureData += this.OnReceiveFeatureDataComplete;
                BonusSelector.OnReadyToPlayFreeSpin += OnReadyToPlayFreeSpin;
            }
            else
            {
                if(UISlotMachine != null)
                {
                    UISlotMachine.SetPlayerCanSpin(false);
                }
            }

            // A win starts the win cycle, whose OnCycleComplete continues into the bonus. With no
            // win, an autospin is tried, and if none starts the state returns to eBet.
            if (totalWin > 0)
            {
                this.SetupValuesAndStartWinCycle(totalWin);

                Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
            }
            else
            {
                Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;

                if (!this.PlayAutoSpin())
                {
                    this.M_State = EState.eBet;

                    if(UISlotMachine != null)
                    {
                        UISlotMachine.SetPlayerCanSpin(false);
                    }
                }
            }
        }

        private void OnFreeSpinReelSpinFinished(object sender, Reels.Events.ReelSetSpinCompleteEvent e)
        {
            this.reelPlayer.Reels.SpinComplete -= this.OnFreeSpinReelSpinFinished;

            if (M_bIsFreeSpin)
            {
                this.M_State = EState.eFreeSpinWinPresentation;

                // DoFreeSpinLogic has already incremented M_iFreeSpinsPlayed, so the index minus
                // one is the summary of the spin just shown; after the first free spin the counter
                // is 1 and index 0 is read.
                long totalWin = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;

                if(UISlotMachine != null)
                {
                    // The counter shows remaining over total, with total equal to remaining plus
                    // played; 7 remaining after 3 played shows "7/10".
                    UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true, false);
                }

                if (totalWin > 0)
                {
                    this.reelPlayer.WinCycle.CycleComplete += this.OnCycleComplete;
                    this.StartWinCycle(totalWin, TotalBetMoney);

                    Coroutine routine = StartCoroutine(OnResultWin(0.0f, totalWin, false));

                    // The balance is rebuilt as the final server balance minus all bonus wins plus
                    // the wins of the summaries played so far. With CurrentBalance 1000,
                    // TotalBonusWins 300 and wins of 50 and 20, it shows 770.
                    long nCalculatedBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                    long nTotalWonInFreespin = 0;
                    for (int i = 0; i < M_iFreeSpinsPlayed; i++)
                    {
                        nTotalWonInFreespin += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                    }

                    nCalculatedBalance += nTotalWonInFreespin;
                    Singleton<MyInfo>.Instance.Balance = nCalculatedBalance;

                    if(UISlotMachine != null)
                    {
                        UISlotMachine.SetBounsCurrentWin(nTotalWonInFreespin.ToString(), true);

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
                    // With no win, the next free spin is requested directly; if none can start,
                    // the final server balance is applied and the free spins stop.
                    bool canPlayNextSpin = this.PlayFreeSpin(true);

                    if (canPlayNextSpin)
                    {
                        if(UISlotMachine != null)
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

                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;

                    if(UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }

                    StopFreeSpins();
                }
            }
        }

        protected override void MakeBaseGameReady()
        {
            var reels = this.reelPlayer.Reels as MysticScrollingReelSet;
            // Symbols locked during free spins are cleared before the base game is reset, and the
            // selector is told the bonus ended afterwards.
            reels.ClearLockedSymbols();

            base.MakeBaseGameReady();

            BonusSelector.BonusFinished();
        }

        // BONUSSELECTOR
        private void OnReceiveFeatureDataComplete(object sender, I008.MysticFeatureDataEvent e)
        {
            BonusSelector.OnReceiveFeatureData -= this.OnReceiveFeatureDataComplete;

            // The feature response replaces the base result, so later reads of the spin request
            // key and the bonus data use the bonus outcome.
            this.lastSpinResult = e.EventData.response;

            // Only the first bonus data entry is used, and InitProperties runs before the
            // properties serve as freeSpinBonus.
            this.mysticFreeSpinProperties = this.lastSpinResult.SpinResult.Bonus.BonusData.First().Properties.PopulateArtifact<I008.MysticFreeSpinProperties>();
            this.mysticFreeSpinProperties.InitProperties();
            this.freeSpinBonus = this.mysticFreeSpinProperties;
            
            // Remaining spins start at the awarded amount and the played count at 0, because
            // DoFreeSpinLogic indexes summaries by the played count.
            this.M_lFreeSpinCount = this.freeSpinBonus.FreeSpins;
            this.M_iFreeSpinsPlayed = 0;
        }

        private void OnReadyToPlayFreeSpin(object sender, System.EventArgs e)
        {
            BonusSelector.OnReadyToPlayFreeSpin -= OnReadyToPlayFreeSpin;

            // Free spins start only if feature data has already arrived.
            if (this.mysticFreeSpinProperties != null)
            {
                MysticSlotMachineDialogMessage freeSpinDialogMessage = dialogMessage as MysticSlotMachineDialogMessage;
                // The selected symbol is passed to the dialog before StartFreeSpins, so the notify
                // dialog can show its sprite.
                freeSpinDialogMessage.setSecondWildSymbol(BonusSelector.SelectedBonusSymbol);

                StartFreeSpins();
            }
        }

        protected override void DoFreeSpinLogic()
        {
            if(UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);   
            }

            // Coroutines and the win cycle from the previous spin are halted before the new spin
            // starts.
            this.StopAllCoroutines();
            this.StopWinCycle();

            this.M_State = EState.eFreeSpin;
            this.M_bIsFreeSpin = true;

            this.SpinReels();

            // Each reel stops one position before its first summary symbol's ReelPosition, so a
            // ReelPosition of 5 gives stop index 4; the reel count is taken from the last result's
            // reels.
            for (int i = 0; i < lastSpinResult.SpinResult.Reels.Length; ++i)
            {
                var reel = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels[i];
                reelStopPositions[i] = reel.Symbols[0].ReelPosition - 1;
            }

            // A retrigger is added before the decrement: 3 remaining plus a retrigger of 5 gives
            // 8, then 7 after this spin.
            long retrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].RetriggerAmount;

            if (retrigger > 0)
            {
                M_lFreeSpinCount += retrigger;
            }

            M_iFreeSpinsPlayed++;
            M_lFreeSpinCount--;

            this.reelPlayer.Reels.SpinComplete += this.OnFreeSpinReelSpinFinished;

            StartCoroutine("FreeSpinStopDelay");
            Coroutine routine = StartCoroutine("ReelStopDelay");
        }

        protected override void OnQuickStop()
        {
            // The reels get their result symbols before the base stop logic runs, so they land on
            // the server outcome.
            updateReelSymbols();
            base.OnQuickStop();
        }

        protected override void OnStop()
        {
            updateReelSymbols();
            base.OnStop();
        }

        private void updateReelSymbols()
        {
            // Outside the free spin state the last result's reels are used. In free spins the
            // current summary is used instead, read at the played count minus one because the
            // count was already incremented, and its locked symbols are applied before the symbols
            // are set.
            if (this.M_State != EState.eFreeSpin)
            {
                var reels = reelPlayer.Reels as MysticScrollingReelSet;
                reels.SetSymbols(lastSpinResult.SpinResult.Reels);
            }
            else
            {
                var spinSummary = mysticFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1];
                var reels = reelPlayer.Reels as MysticScrollingReelSet;

                reels.LockSymbols(spinSummary.lockedSymbols);
                reels.SetSymbols(spinSummary.Reels);
            }
        }

        protected override void ApplyParticleAnticipationHelper( Reels.ScrollingReelSet reels, int nReelIndex, int nMultiplier, string sAnticipateSound)
        {
            // The method returns when the reel set is missing or the index is out of range.
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
                return;

            // Add Our Custom Anticipation Behaviour to the Reel
            Reels.Reel reel = reels.Reels[nReelIndex];
            // The behaviour is added once per reel and reused on later anticipations.
            MysticAnticipationBehaviour antBeh = reel.GetComponent<MysticAnticipationBehaviour>();
            if (null == antBeh)
            {
                antBeh = reel.AddBehaviour<MysticAnticipationBehaviour>();
            }

            // Setup Anticipation Attributes
            antBeh.AnticipateSound = "Anticipation";
            // The stop delay is extended by multiplier times the per-reel time. With a delay of
            // 1.0, multiplier 2 and a per-reel time of 0.5, the new delay is 2.0 and play starts
            // at 2.0 - 0.5 + 0.1 = 1.6.
            antBeh.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            float fAnticipateTimePerReel = reels.StopDelays[nReelIndex] + (nMultiplier * AnticipationTimePerReel);

            antBeh.NewStopDelay = fAnticipateTimePerReel;
            antBeh.Play(fAnticipateTimePerReel - AnticipationTimePerReel + 0.1f); // Some small delay.
        }

        protected override void OnCycleComplete(object sender, System.EventArgs e)
        {
            base.OnCycleComplete(sender, e);

            // The eFreeSpinIntro state set here also makes IsEnablePlayerStandUp refuse to stand
            // up.
            if (IsBaseSpinTriggeredBonus())
            {
                StopWinCycle();

                M_State = EState.eFreeSpinIntro;

                if(UISlotMachine != null)
                {
                    UISlotMachine.SetIsBtnSpinEnable(false);   
                }

                StartBonusSelector();
            }
        }

        #endregion

        #region "Private Methods"

        // Bonus
        private void StartBonusSelector()
        {
            SetupFeatureRunRequestToEachBonus();
        }

        private void SetupFeatureRunRequestToEachBonus()
        {
            // Nothing is sent when no playable feature exists.
            if(!HasBeenTriggerBonus) 
            {
                return;
            }

            var playableFeatures = this.lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures;
            int numberOfChoices = 0;
            
            // The choice count is the number of ';'-separated items after the first ':' of the
            // first player choice, so "x:a;b;c" gives 3 choices and the loop below builds 2
            // requests.
            if (playableFeatures != null && playableFeatures.First().PlayerChoices != null)
            {
                var playerChoice = playableFeatures.First().PlayerChoices.First();
                var splitDateTime = playerChoice.Split(':');
                numberOfChoices = splitDateTime[1].Split(';').Length;
            }

            List<BusinessLogic.FeatureRunRequest> runRequests = new List<BusinessLogic.FeatureRunRequest>();
            BusinessLogic.FeatureRunRequest request = null;

            for (int i = 0; i < numberOfChoices - 1; i++)
            {
                request = CreateFeatureRequest();
                runRequests.Add(request);
            }

            
            BonusSelector.UpdateFeatureRunners(runRequests);
            BonusSelector.PlayIntro();
            UISlotMachine.SetIsBtnSpinEnable(false);
        }

        /// <summary>
        /// Only the first scatter win is checked, and OfKind above 2 means three or more symbols.
        /// </summary>
        private bool IsBaseSpinTriggeredBonus()
        {
            // minimum 3 ScatterWins to trigger Bonus
            return lastSpinResult.SpinResult.ScatterWins != null
                && lastSpinResult.SpinResult.ScatterWins.Length > 0
                && lastSpinResult.SpinResult.ScatterWins.First().OfKind > 2;
        }

        private BusinessLogic.FeatureRunRequest CreateFeatureRequest()
        {
            if (!HasBeenTriggerBonus)
            {
                // The method throws when no playable feature exists;
                // SetupFeatureRunRequestToEachBonus checks this before calling it.
                throw new System.Exception("Not trigger bonus yet that can't be create feature run request");
            }

            // Each request is built from the same state, so the requests in the list are alike
            // apart from their separately created spin requests.
            var request = new BusinessLogic.FeatureRunRequest()
            {
                Order = this.lastSpinResult.SpinResult.State.Order,
                CurrentReels = this.lastSpinResult.SpinResult.Reels,
                SpinRequest = this.CreateSpinRequest(),
                FeatureToPlay = this.lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures.First(),
            };

            return request;
        }

        protected override BusinessLogic.SpinRequest CreateSpinRequest()
        {
            BusinessLogic.SpinRequest spinRequest = base.CreateSpinRequest();

            if (this.lastSpinResult != null)
            {
                // When a result exists, the spin request carries the key from that result's state.
                spinRequest.Key = this.lastSpinResult.SpinResult.State.SpinRequestKey;
            }

            return spinRequest;
        }

        private void SetupValuesAndStartWinCycle(long win)
        {
            // The same OnCycleComplete handler is used after base wins and free spin wins.
            this.reelPlayer.WinCycle.CycleComplete += this.OnCycleComplete;
            this.StartWinCycle(win, TotalBetMoney);

            Coroutine routine = StartCoroutine(OnResultWin(0.0f, win, false));
        }

        public override bool IsEnablePlayerStandUp(long GSN)
        {
            // Standing up is refused while the bonus selection intro runs.
            if (M_State == SlotMachine.EState.eFreeSpinIntro) { return false; }
            return base.IsEnablePlayerStandUp(GSN);
        }

        #endregion
    }
}
