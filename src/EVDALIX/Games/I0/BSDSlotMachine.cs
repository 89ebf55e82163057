/*
 * Runs one slot game's spin flow on top of SlotMachine. After the reels stop, a base spin either
 * starts a win cycle or returns to betting. When any scatter win has OfKind above 2, it instead
 * plays a transition coroutine, opens the feature selector and sends a feature request; the server
 * response fills the free-spin data. Free spins then run from precomputed spin summaries, and
 * locked wilds are animated before each round's win cycle or the next spin. Each event handler is
 * attached just before the event it waits for and detaches itself on its first call, so it fires
 * once per step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Wincycle;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.Audio;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using EVDALIX.Games.I0.I014;
using EVDALIX.DataPool;
using Reel = Genesis.M4.BusinessLogic.Reel;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I014/SlotMachine")]
    public class BSDSlotMachine : SlotMachine
    {
        [SerializeField]
        private BSDFeatureSelector  FeatureSelector;
        [SerializeField]
        private BSDBackgroundController BackgroundController;
        private BSDSlotDialogMessage dialog;
        private BSDFreeSpinProperties bsdFreeSpinProperties;
        [SerializeField]
        private string mc_sAnticipateAudioTrigger = "Music.Anticipate";
        /// <summary>
        /// Seconds to wait before the lock sound; OnLockWildFinished scales it by 1.3, so 0.5 gives
        /// a 0.65 s pause before the round continues.
        /// </summary>
        private float lockWildDelay = 0.5f;
        //-------------GET
        private BSDSlotMachineReelPlayer bsdReelPlayer
        {
            get {
                // Returns null both when reelPlayer is null and when it is not a
                // BSDSlotMachineReelPlayer, because of the as cast; updateReelSymbols relies on
                // this null to skip.
                if(reelPlayer == null)
                {
                    return null;
                }
                return reelPlayer as BSDSlotMachineReelPlayer;
            }
        }
        public static BSDSlotMachine bsdSlotMachine
        {
            get
            {
                // Null when the registered instance is a different SlotMachine subclass.
                return SlotMachine.ms_oInstance as BSDSlotMachine;
            }
        }
        protected override string GameInitName
        {
            get
            {
                return "BOOM_SQUAD_V1_RECORDER";
            }
        }
        //---滾輪
        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            // Detaches first so a later SpinComplete does not run this base-game handler again.
            reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;
            long win = 0;
            M_State = EState.eWinPresentation;
            win = lastSpinResult.SpinResult.TotalWin;
            // The balance is taken from the server's CurrentBalance in both branches; only a
            // positive win starts the presentation.
            if (win > 0)
            {
                SetupValuesAndStartWinCycle(win);
                MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
            }
            else
            {
                MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                // When no auto spin follows, the machine goes back to the bet state.
                if (!PlayAutoSpin())
                {
                    M_State = EState.eBet;
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetPlayerCanSpin(false);
                    }
                }
            }
        }
        //開始盤演
        private void SetupValuesAndStartWinCycle(long win)
        {
            if (UISlotMachine != null)
            {
                // A spin that triggered the bonus only disables the spin button here, since
                // OnCycleComplete will take it into the bonus intro.
                if (!IsBaseSpinTriggeredBonus())
                {
                    UISlotMachine.SetPlayerCanSpin(false);
                }else{
                    UISlotMachine.SetIsBtnSpinEnable(false);
                }

            }

            // Subscribed before StartWinCycle so that OnCycleComplete receives this cycle's
            // completion.
            reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
            StartWinCycle(win, TotalBetMoney);
            // Counts the displayed win from 0 up to win while the cycle plays.
            Coroutine winValue = StartCoroutine(OnResultWin(0, win, false));
        }
        //開始相位表演（獲勝線、線動畫）
        protected override void StartLineWin()
        {
            if (M_bIsFreeSpin)
            {
                // DoFreeSpinLogic has already incremented M_iFreeSpinsPlayed, so index minus one
                // is the spin just shown; after the first free spin it is summary 0.
                StandardSpinSummary ss = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1];
                List<ScatterWin> scatters = new List<ScatterWin>();
                // Only scatter wins with a positive prize go to the win cycle, so zero-prize
                // scatters are not presented.
                for (int i = 0; i < ss.ScatterWins.Length; i++)
                {
                    if (ss.ScatterWins[i].Prize > 0)
                    {
                        scatters.Add(ss.ScatterWins[i]);
                    }
                }
                reelPlayer.WinCycle.SetWins(ss.LineWins, scatters.ToArray());
            }
            else
            {
                List<ScatterWin> scatters = new List<ScatterWin>();
                for (int i = 0; i < lastSpinResult.SpinResult.ScatterWins.Length; i++)
                {
                    if (lastSpinResult.SpinResult.ScatterWins[i].Prize > 0)
                    {
                        scatters.Add(lastSpinResult.SpinResult.ScatterWins[i]);
                    }
                }
                reelPlayer.WinCycle.SetWins(lastSpinResult.SpinResult.ReelWins, scatters.ToArray());
            }
            reelPlayer.WinCycle.StartWincycle();
        }
        //結束盤演
        protected override void OnCycleComplete(object sender, EventArgs e)
        {

            // Detached so the next cycle's completion is not handled twice.
            reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;

            if (M_bIsFreeSpin)
            {
                if (M_lFreeSpinCount > 0)
                {
                    // If no further free spin starts and the state is still eFreeSpin, nothing
                    // changes; otherwise the game returns to betting with spin allowed.
                    if (!PlayFreeSpin(false))
                    {
                        if (M_State == EState.eFreeSpin)
                        {
                            return;
                        }

                        M_State = EState.eBet;
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetPlayerCanSpin(true);
                        }
                        return;
                    }
                }
                else
                {
                    // No free spins remain, so the bonus ends.
                    StopFreeSpins();
                }
                
            }
            else if (IsBaseSpinTriggeredBonus()) {
                // A base spin that triggered the bonus stops its cycle and enters the intro state,
                // which also blocks stand-up.
                StopWinCycle();
                M_State = EState.eFreeSpinIntro;
                if(UISlotMachine != null)
                {
                    UISlotMachine.SetIsBtnSpinEnable(false);
                } 
                StartCoroutine(robotAppear());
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

        //懸疑設定
        protected override List<int> GetAnticipation(Reel[] reels)
        {
            // Returns the indexes of the reels that should show anticipation, or null when there
            // are no reels.
            if (reels == null)
            {
                return null;
            }
            List<int> ret = new List<int>();
            int scatterCount = 0;
            BSDScrollingReelSet snr = reelPlayer.Reels as BSDScrollingReelSet;
            for (int i = 0; i < reels.Length; ++i)
            {
                List<string> requiredFeatures = null;
                Reel r = reels[i];
                bool hasAnticipation = false;
                if (M_bIsFreeSpin)
                {

                    // Reel i anticipates when the scatters counted on earlier reels reach the
                    // minimum less one and reels i onward can still supply the rest. With a
                    // minimum of 3 and five reels, scatters on reels 0 and 1 give count 2 at i =
                    // 2, and 3 - 2 = 1 is not above 3, so reels 2, 3 and 4 anticipate. The count
                    // is checked before reel i's own scatters are added.
                    hasAnticipation = scatterCount >= (iBonusAnticipationMinCounter - 1) &&
                        !(iBonusAnticipationMinCounter - scatterCount > (reels.Length - i));
                }
                else
                {
                    hasAnticipation = scatterCount >= (iBaseAnticipationMinCounter - 1) &&
                        !(iBaseAnticipationMinCounter - scatterCount > (reels.Length - i));

                }
                    

                if (hasAnticipation)
                {
                    if (requiredFeatures == null)
                    {
                        requiredFeatures = new List<string>();
                    }
                    ret.Add(i);
                }
                // Scans four symbol rows of each reel; each of the first five scatters found gets
                // a drop effect keyed by its order (0 to 4), reel and row.
                for (int j = 0; j < 4; j++)
                {
                    if (r.Symbols[j].Symbol == "SCATTER")
                    {
                        scatterCount++;
                        if(scatterCount < 6)
                            snr.addDropEffect(scatterCount-1, i, j);
                    }
                }
            }
            return ret;
        }
        //設定懸疑前插播音效、效果、時間
        protected override void ApplyParticleAnticipationHelper(Genesis.Presentation.Reels.ScrollingReelSet reels,
            int nReelIndex,
            int nMultiplier,
            string sAnticipateSound)
        {
            // Ignores a missing reel set or an index past its last reel.
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
            {
                return;
            }
            Genesis.Presentation.Reels.Reel sns = reels.Reels[nReelIndex];

            // With a stop delay of 1.0, multiplier 2 and 0.5 s per reel, the reel stops at 2.0;
            // the effect starts at 1.6 and plays for 0.8 s.
            float fStopTime = reels.StopDelays[nReelIndex] +
                (nMultiplier * AnticipationTimePerReel);

            // make anticipation behaviour and register it
            BSDAnticipationBehaviour sab = sns.AddBehaviour<BSDAnticipationBehaviour>();
            sab.AnticipationPrefab = AnticipationPrefab;
            sab.AnticipateSound = sAnticipateSound;
            sab.PlayTime = AnticipationTimePerReel + 0.30f;
            sab.StartTime = fStopTime - AnticipationTimePerReel + 0.1f; // to ensure anticipation symbols are visible
            // The anticipation scroll speed is a multiple of this reel's own spin speed.
            sab.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            sab.NewStopDelay = fStopTime;
            // This serialized trigger replaces the sAnticipateSound assigned above, so it is the
            // sound the behaviour keeps.
            sab.AnticipateSound = mc_sAnticipateAudioTrigger;
        }
        //Check base game trigger bonus
        private bool IsBaseSpinTriggeredBonus()
        {
            // True when any scatter win is OfKind 3 or more; null or empty scatter wins give
            // false. It reads lastSpinResult, which holds the base spin until a feature response
            // replaces it.
            bool result = false;
            if (lastSpinResult.SpinResult.ScatterWins != null)
            {
                if (lastSpinResult.SpinResult.ScatterWins.Length > 0)
                {
                    for (int i = 0; i < lastSpinResult.SpinResult.ScatterWins.Length; ++i)
                    {
                        if (lastSpinResult.SpinResult.ScatterWins[i].OfKind > 2)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        IEnumerator robotAppear()
        {
            BackgroundController.SetTransitionToBonus();
            // The slot UI stays hidden until StartBonusFeature reactivates it.
            UISlotMachine.gameObject.SetActive(false);
            AudioManager audio = AudioManager.Get();
            if (null != audio && !string.IsNullOrEmpty("bonus.robotAppear"))
            {
                audio.Play("bonus.robotAppear");
            }
            //Drop Robot
            (bsdReelPlayer).reelSetToBonus();

            // Fixed wait for the reel transition before the selector opens.
            yield return new WaitForSeconds(3.5f);

            StartBonusSelector();
            SetFreeGameBackground();
        }
        //啟動選能點
        void StartBonusSelector()
        {
            FeatureSelector.OpenSelector();
        }
        /// <summary>
        /// Receives the player's selector choice and sends it as the feature's sticky-wild choice.
        /// </summary>
        public void OnSendFeatureRequest(string item)
        {
            // Subscribed before the request is sent so the response cannot be missed; the handler
            // detaches itself.
            EvsaVoClient.Instance.spinCompleted += OnReceiveFeatureDataComplete;
            FeatureRunRequest oFeatureRunRequest = new FeatureRunRequest();
            oFeatureRunRequest.Order = lastSpinResult.SpinResult.State.Order;
            oFeatureRunRequest.CurrentReels = lastSpinResult.SpinResult.Reels;
            oFeatureRunRequest.SpinRequest = CreateSpinRequest();
            oFeatureRunRequest.FeatureToPlay = new CanPlayFeatureMessage();
            // The request always uses the first playable feature reported by the base spin.
            oFeatureRunRequest.FeatureToPlay.Parent = lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures[0].Parent;
            oFeatureRunRequest.FeatureToPlay.Key = lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures[0].Key;
            oFeatureRunRequest.FeatureToPlay.FeatureRunner = lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures[0].FeatureRunner;
            oFeatureRunRequest.FeatureToPlay.PlayerChoices = new string[] { "SubSymbolStickyWildBehaviour:" + item };
            // This will invoke the reels running now.
            if (Environment.Instance.Target == EnvironmentField.Target.Dev ||
                Environment.Instance.Target == EnvironmentField.Target.DQ)
            {
                EvsaVoClient.Instance.InvokeFeatureDev(oFeatureRunRequest);
            }
            else
            {
                EvsaVoClient.Instance.InvokeFeature(oFeatureRunRequest);
            }
            AudioManager audio = AudioManager.Get();
            if (null != audio && !string.IsNullOrEmpty("bonus.select"))
            {
                audio.Play("bonus.select");
            }
            // Shows the chosen item's sprite in the dialog while the response is awaited.
            dialog = dialogMessage as BSDSlotDialogMessage;
            dialog.setSelectedSprite(item);

        }
        protected override SpinRequest CreateSpinRequest()
        {
            SpinRequest req = base.CreateSpinRequest();
            if (lastSpinResult != null)
            {
                // Carries the previous result's SpinRequestKey; with no previous result the base
                // request is returned unchanged.
                req.Key = lastSpinResult.SpinResult.State.SpinRequestKey;
            }
            return req;
        }
        void OnReceiveFeatureDataComplete(object sender, SpinResponseEvent e)
        {
            EvsaVoClient.Instance.spinCompleted -= OnReceiveFeatureDataComplete;
            SpinResponseEvent r = e;
            // The feature response replaces the base result, so later reads of lastSpinResult see
            // the bonus data.
            lastSpinResult = r.response;
            SetFreeSpinBonusData();
            StartBonusFeature();
        }
        //設定BONUS資料
        protected override void SetFreeSpinBonusData()
        {
            // Fills the free-spin properties from the first bonus entry and initialises them
            // before use. The same object is stored as freeSpinBonus, so this class and the base
            // class read the same summaries.
            bsdFreeSpinProperties
                = lastSpinResult.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<BSDFreeSpinProperties>();
            bsdFreeSpinProperties.InitProperties();
            freeSpinBonus = bsdFreeSpinProperties;
            M_lFreeSpinCount = freeSpinBonus.FreeSpins;
            // Counts played spins from zero; every summary index below is derived from it.
            M_iFreeSpinsPlayed = 0;
        }
        IEnumerator FreeSpinDialogDelay()
        {
            // Shows the free-spin count after half a second, then waits for the dialog's
            // intro-complete event before moving to the bonus.
            yield return new WaitForSeconds(0.5f);
            long count = bsdFreeSpinProperties.FreeSpins;
            dialogMessage.ShowDialogMessage(E_DialogStatus.GetFreeSpinNotify, count.ToString());
            dialog = dialogMessage as BSDSlotDialogMessage;
            dialog.OnBonusIntroComplete += toBonus;

        }
        public void StartBonusFeature()
        {
            // Reactivates the UI that robotAppear hid.
            UISlotMachine.gameObject.SetActive(true);
            StartCoroutine(FreeSpinDialogDelay());
            UISlotMachine.SetFreeSpinUI();
            if (UISlotMachine != null)
            {
                // Shows remaining over total; with 10 remaining and 0 played this is 10/10, and
                // after 3 spins 7/10.
                UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed));
                UISlotMachine.SetBounsCurrentWin(string.Empty);
            }
        }
        void toBonus(object sender, EventArgs e)
        {
            dialog = dialogMessage as BSDSlotDialogMessage;
            // Detaches before the transition so a later intro dialog does not trigger it again.
            dialog.OnBonusIntroComplete -= toBonus;
            OnTransitionToBonus(this, new EventArgs());
        }
        protected override void SetBaseGameBackground()
        {
            if (BackgroundController != null)
            {
                BackgroundController.SetBaseGame();
            }
        }
        protected override void SetFreeGameBackground()
        {
            if (BackgroundController != null)
            {
                BackgroundController.SetBounsGame();
            }
        }
        protected override void DoFreeSpinLogic()
        {
            if(UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }
            // Cancels running coroutines and the previous win cycle before the new spin starts.
            StopAllCoroutines();
            StopWinCycle();
            M_State = EState.eFreeSpin;
            M_bIsFreeSpin = true;
            SpinReels();

            // Stop positions come from the summary at the current played count, before it is
            // incremented; ReelPosition is one-based, so 1 becomes stop index 0.
            for (int i = 0; i < lastSpinResult.SpinResult.Reels.Length; ++i)
            {
                Reel r = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels[i];
                reelStopPositions[i] = r.Symbols[0].ReelPosition - 1; // unity's reel vis system is zero based
            }
            // A retrigger adds its spins to those remaining before this spin is counted.
            long retrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].RetriggerAmount;
            if (retrigger > 0)
            {
                M_lFreeSpinCount += retrigger;
            }
            M_iFreeSpinsPlayed++;
            // With 10 remaining, 0 played and no retrigger, this leaves 1 played and 9 remaining;
            // a retrigger of 5 would leave 14.
            M_lFreeSpinCount--;
            // Attached before the reels stop; OnFreeSpinReelSpinFinished detaches it.
            reelPlayer.Reels.SpinComplete += OnFreeSpinReelSpinFinished;
            Coroutine stopReel = StartCoroutine("FreeSpinStopDelay");
            StartCoroutine("ReelStopDelay");
        }
        //-------------------------
        //滾軸停止處理
        protected override void OnQuickStop()
        {
            // Puts the result symbols on the reels before the base stop, so a quick stop lands on
            // the same outcome.
            updateReelSymbols();
            base.OnQuickStop();
        }
        //--------------------------------------
        protected override void OnStop()
        {
            updateReelSymbols();
            base.OnStop();
        }
        //----------------------------
        //設定滾軸符號
        void updateReelSymbols()
        {
            if (bsdReelPlayer == null)
            {
                return;
            }

            if (M_bIsFreeSpin)
            {
                // Played was incremented when this spin started, so index minus one is its
                // summary.
                BSDSpinSummary ss = bsdFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed-1];
                bsdReelPlayer.SetResultSymbols(ss.Reels);
            }
            else
            {
                bsdReelPlayer.SetResultSymbols(lastSpinResult.SpinResult.Reels);
            }
        }
        //--------滾輪停止視窗啟動
        void OnFreeSpinReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            reelPlayer.Reels.SpinComplete -= OnFreeSpinReelSpinFinished;
            // Does nothing once free-spin mode has ended.
            if (M_bIsFreeSpin == false)
            {
                return;
            }
            if (UISlotMachine != null)
            {
                UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed));
                UISlotMachine.SetIsBtnSpinEnable(false);
            }

            BSDSpinSummary ss = bsdFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1];
            // With locked symbols, the round continues from OnLockWildFinished after the lock
            // animation; without them it continues at once.
            if(!SetLockWild(ss.lockedSymbols))
            {
                FreeSpinWinOrNextRound();
            }
            else
            {
                StartCoroutine(LockWildAudio());
            }
                
        }
        void FreeSpinWinOrNextRound()
        {
            M_State = EState.eFreeSpinWinPresentation;

            long win = (long)(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound);

            // A retriggering round shows how many spins were added.
            if (freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].CausedRetrigger)
            {
                dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify,
                    freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
            }
            if (win > 0)
            {
                M_State = EState.eFreeSpinWinPresentation;
                reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
                StartWinCycle(win, TotalBetMoney);
                Coroutine winValue = StartCoroutine(OnResultWin(0, win, false));
                // The shown balance is the final balance minus all bonus wins plus the wins of
                // rounds played so far, so it grows round by round. With 1000 final, 300 in bonus
                // wins and rounds of 50 and 20, it shows 770.
                long balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                long totalLittleWin = 0;
                for (int i = 0; i < M_iFreeSpinsPlayed; i++)
                {
                    totalLittleWin += (long)(freeSpinBonus.SpinSummaries[i].TotalWonThisRound);
                }
                balance += totalLittleWin;
                MyInfo.Instance.Balance = balance;
                if (UISlotMachine != null)
                {
                    UISlotMachine.SetBounsCurrentWin(totalLittleWin.ToString());
                    // The spin button is offered only while free spins remain.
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
                // With no win, the next free spin is attempted; if none starts, the final balance
                // is shown and the bonus ends.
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
                }
                else
                {
                    MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }
                    StopFreeSpins();
                }
            }
        }
        //==============================
        protected override void StopFreeSpins()
        {
            BSDWincycleController bsdWincycle = reelPlayer.WinCycle as BSDWincycleController;
            // Removes the locked wild symbols before the base class tears down free-spin mode.
            bsdWincycle.destroyLockedSymbols();
            base.StopFreeSpins();
            AudioManager audio = AudioManager.Get();
            if (null != audio && !string.IsNullOrEmpty("bonus.result"))
            {
                audio.Play("bonus.result");
            }
        }

        //鎖死聲音
        IEnumerator LockWildAudio()
        {
            yield return new WaitForSeconds(lockWildDelay);
            AudioManager audio = AudioManager.Get();
            if (null != audio && !string.IsNullOrEmpty("bonus.goo"))
            {
                audio.Play("bonus.goo");
            }
        }
        //設定鎖死
        bool SetLockWild(List<LockedSymbol> symbolsToLock)
        {
            BSDWincycleController bsdWincycle = reelPlayer.WinCycle as BSDWincycleController;
            // Null or empty lists return false so the caller continues the round directly.
            if(symbolsToLock == null)
            {
                return false;
            }
            if(symbolsToLock.Count > 0)
            {
                // Subscribed before the lock starts so its completion is caught.
                bsdWincycle.LockWildComplete += OnLockWildFinished;
                bsdWincycle.OnLockWild(symbolsToLock);
                return true;
            }
            return false;
        }
        //鎖死
        void OnLockWildFinished(object sender, EventArgs e)
        {
            BSDWincycleController bsdWincycle = reelPlayer.WinCycle as BSDWincycleController;
            bsdWincycle.LockWildComplete -= OnLockWildFinished;
            // Invoke finds the method by name, so renaming FreeSpinWinOrNextRound would break this
            // delay.
            Invoke("FreeSpinWinOrNextRound", lockWildDelay*1.3f);
        }
        public override bool IsEnablePlayerStandUp(long GSN)
        {
            // The player cannot stand up during the bonus intro.
            if (M_State == EState.eFreeSpinIntro)
            {
                return false;
            }
            return base.IsEnablePlayerStandUp(GSN);
        }

    }
}
