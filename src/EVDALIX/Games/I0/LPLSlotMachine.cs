/*
 * Runs a slot machine's round flow on top of the SlotMachine base class. After the reels stop,
 * OnReelSpinFinished separates base spins from free spins, reads the bonus data in lastSpinResult
 * and picks a bonus status (rainbow, respin or freespin). That status leads to a pot-of-gold
 * presentation, a reel respin, a lock-wild transition or a plain win cycle. Completion events from
 * the reel player call OnBonusComplete, OnLockWildComplete and OnCycleComplete, which step
 * iBonusIdx through the bonus items, set up free spins or return to betting. Each handler is
 * subscribed when its presentation starts and unsubscribes as its first step, so one start gives
 * one callback.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.M4.BusinessLogic;

using Random = UnityEngine.Random;
using EVDALIX.Games.I0.I005;
using EVDALIX.Tools;
using EVDALIX.DataPool;
using Linq = System.Linq.Enumerable;

namespace EVDALIX.Games.I0 {
    [AddComponentMenu("EVDALIX/SLOTS/I0/I005/SlotMachine")]
    public class LPLSlotMachine : SlotMachine {
        /// <summary>
        /// Seconds between showing the triggering scatter win in OnCycleComplete and invoking
        /// StartFreeSpins.
        /// </summary>
        [SerializeField]
        public float WaitToFreeSpinTransition;

        /// <summary>
        /// Index into lastSpinResult.SpinResult.Bonus.BonusData of the bonus item being presented.
        /// SetFreeSpinBonusData resets it to 0, and OnBonusComplete moves it on when a rainbow item
        /// is followed by another item.
        /// </summary>
        private int iBonusIdx;

        /// <summary>
        /// Properties of the current bonus item, replaced by PopulateFreeSpinPropertiesByIndex.
        /// Awake creates an empty one so that reads such as ReelsToRespin in OnReelSpinFinished
        /// find an object before any bonus has been loaded.
        /// </summary>
        private LPLFreeSpinProperties lPLFreeSpinProperties;
        private E_BonusStatus eBonusStatus;
        /// <summary>
        /// The status held when a pot-of-gold presentation ended, copied in OnBonusComplete.
        /// StartWinCycle reads it to play the line win right after a rainbow feature.
        /// </summary>
        private E_BonusStatus ePrevBonusStataus;
        private bool[] bLockWildStataus;
        private enum E_FreespinStatus { eNoLockWild, eMoreLock, eRefresh };
        private E_FreespinStatus eFreespinStatus;
        /// <summary>
        /// Symbol names per reel for the free spin in progress. DoFreeSpinLogic builds it from the
        /// spin summary, and OnStop or OnQuickStop hands it to the reel player and sets it to null,
        /// so it is passed on once.
        /// </summary>
        private List<List<string>> llsFreeSpinResult;

        protected override void Awake ()
        {
            // Default state before any spin result exists: empty properties, four lock flags off,
            // and no lock-wild status.
            lPLFreeSpinProperties = new LPLFreeSpinProperties();
            bLockWildStataus = new bool[4] { false, false, false, false };
            eFreespinStatus = E_FreespinStatus.eNoLockWild;
            lock (typeof(LPLSlotMachine))
                base.Awake();
        }

        protected override void Start ()
        {
            base.Start ();
            SetBaseGameAudio ();
        }

        /// <summary>
        /// Shows the UI with the max-bet label formatted from Logic.MaxBetMoney, keeps spinning
        /// disabled and activates the reel player. When UISlotMachine is null the UI steps are
        /// skipped.
        /// </summary>
        protected override void Startup ()
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetMaxBetLabel(EVDALIX.Tools.CommonTools.MoneyFormat((long)Logic.MaxBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false, true, true));
                UISlotMachine.Show(true);
                UISlotMachine.SetPlayerCanSpin(false);
            }
            CommonTools.SetActive(reelPlayer, true);
        }

        protected override string GameInitName {
            get { return "LEPR_LEGENDS_V1"; }
        }

        /// <summary>
        /// The as cast yields null if reelPlayer is of another type. Most callers use it without a
        /// null check, so reelPlayer has to be an LPLSlotMachineReelPlayer.
        /// </summary>
        LPLSlotMachineReelPlayer lplReelPlayer {
            get { return reelPlayer as LPLSlotMachineReelPlayer; }
        }

        /// <summary>
        /// Null when the UI is of another type; callers check for null before each use.
        /// </summary>
        LPLSlotUI lplSlotUI {
            get { return UISlotMachine as LPLSlotUI; }
        }

        /// <summary>
        /// Win of the rainbow feature, counted only when it is the first bonus item. With BonusData
        /// [RAINBOW-FEATURE 500, SCATTER-FEATURE] it gives 500, and with [SCATTER-FEATURE] it gives
        /// 0. It also gives 0 once Bonus has been set to null, as OnBonusComplete does.
        /// </summary>
        long RainbowWin {
            get {
                long lRainbowWin = 0L;
                if (lastSpinResult.SpinResult.Bonus != null && lastSpinResult.SpinResult.Bonus.BonusData != null && lastSpinResult.SpinResult.Bonus.BonusData.Length > 0) {
                    if (lastSpinResult.SpinResult.Bonus.BonusData.First().BonusType.Equals("RAINBOW-FEATURE")) {
                        lRainbowWin = lastSpinResult.SpinResult.Bonus.BonusData.First().TotalBonusWin;
                    }
                }
                return lRainbowWin;
            }
        }

        /// <summary>
        /// Balance without this spin's wins. A CurrentBalance of 10,000 after a spin that won 1,200
        /// gives 8,800.
        /// </summary>
        long BaseBalance {
            get { return lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalWin; }
        }

        /// <summary>
        /// The intro is reset only when it exists, using Unity's object truth test, before the base
        /// class shows the pay table.
        /// </summary>
        public override void ShowPayTable() {
            if (Intro) {
                Intro.Reset();
            }
            base.ShowPayTable();
        }

        /// <summary>
        /// The free-spin reel strips and a cleared pot-of-gold flag are in place before the base
        /// class prepares free spins.
        /// </summary>
        protected override void MakeFreeSpinReady() {
            lplReelPlayer.SetFreeSpinReel();
            ClearPotOfGoldFlag();
            base.MakeFreeSpinReady();
        }

        /// <summary>
        /// Called by the dialog's scene transition that StopFreeSpins registers. It unsubscribes
        /// itself first so a later transition does not run it again.
        /// </summary>
        protected override void MakeBaseGameReady() {
            dialogMessage.OnSencetransitionCallback -= MakeBaseGameReady;
            M_bIsFreeSpin = false;
            if (UISlotMachine != null) {
                UISlotMachine.SetBaseSpinUI();
                UISlotMachine.SetFreeSpinCounter(string.Empty, false, false);
                UISlotMachine.SetBounsCurrentWin(string.Empty, false);
            }
            StopWinCycle();

            // The free-spin total is shown on the ticker without the scatter prize and rainbow
            // win. For example, 3,000 bonus wins minus 200 minus 500 gives 2,300, the same figure
            // as the StopFreeSpins dialog. RespunScatterWins must hold at least one item, since
            // First throws on an empty sequence.
            long lScatterPrize = lPLFreeSpinProperties.RespunScatterWins.First().Prize;
            ResultWinTicker.PlayTicker(string.Empty, lastSpinResult.SpinResult.TotalBonusWins - lScatterPrize - RainbowWin);

            baseGameBackgroundToggle.ToggleEnabled(true);
            freeSpinBackgroundToggle.ToggleEnabled(false);
            lplReelPlayer.SetBaseReel();
            lplReelPlayer.ClearLockWild();
        }

        public override void OnClickSpin() {
            // Before the next free spin, lock wilds are dropped if the last played spin's summary
            // unlocked them.
            if (M_bIsFreeSpin) {
                CheckIfClearLockWild();
            }

            if (lplReelPlayer.IsPlaySymbolAnimations) {
                lplReelPlayer.StopAllSymbolAnimations();
            }
            base.OnClickSpin();
        }

        /// <summary>
        /// Each spin's bonus presentation starts from the first bonus item.
        /// </summary>
        protected override void SetFreeSpinBonusData() {
            iBonusIdx = 0;
            PopulateFreeSpinPropertiesByIndex(iBonusIdx);
        }

        /// <summary>
        /// An index out of range leaves the previous properties untouched. Otherwise the item's
        /// properties are read and initialised, and freeSpinBonus is set to the same object, so the
        /// base class and this class read one instance.
        /// </summary>
        void PopulateFreeSpinPropertiesByIndex(int bonusIdx) {
            if (bonusIdx >= lastSpinResult.SpinResult.Bonus.BonusData.Length || bonusIdx < 0) {
                return;
            }

            lPLFreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData[bonusIdx].Properties
                .PopulateArtifact<LPLFreeSpinProperties>();
            lPLFreeSpinProperties.InitProperties();
            freeSpinBonus = lPLFreeSpinProperties;
        }

        protected override void OnReelSpinFinished(object sender, Genesis.Presentation.Reels.Events.ReelSetSpinCompleteEvent e) {
            // DoFreeSpinLogic subscribes this handler for each free spin, so it is removed at
            // once. OnBonusComplete also calls it directly, with a null sender.
            reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;
            ClearPotOfGoldFlag();
            long nWin = 0L;
            bool isCheckPlusWin = false;
            // DoFreeSpinLogic increments M_iFreeSpinsPlayed before the reels stop, so played minus
            // one is this spin's summary. After the first free spin, played is 1 and the index is
            // 0.
            int FreeSpinIdx = M_iFreeSpinsPlayed - 1;
            eBonusStatus = eBonusStatus == E_BonusStatus.eFreespin ? eBonusStatus : E_BonusStatus.eNone;
            if (M_bIsFreeSpin) {
                M_State = EState.eFreeSpinWinPresentation;
                LPLSpinSummary freeSpinSummary = lPLFreeSpinProperties.SpinSummaries[FreeSpinIdx];
                nWin = freeSpinBonus.SpinSummaries[FreeSpinIdx].TotalWonThisRound;
                isCheckPlusWin = freeSpinBonus.SpinSummaries[FreeSpinIdx].RetriggerAmount > 0 ? true : false;
                // Shows remaining over remaining plus played. With 7 left after 3 played, it reads
                // "7/10".
                if (UISlotMachine != null) UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true, false);
                if (freeSpinSummary.NewWilds != null) {
                    List<int> byNewWild = new List<int>();
                    byNewWild = MakeLockWildData(freeSpinSummary.NewWilds);
                    // New wild positions hand the rest of this spin to OnLockWildComplete, after
                    // the lock-wild animation.
                    if (byNewWild.Count > 0) {
                        if (lplSlotUI != null) lplSlotUI.SetIsBtnSpinEnable(false);
                        StartLockWildTransition(byNewWild);
                        return;
                    }
                    else {
                        // With no new wild positions but a triggered rainbow, the pot-of-gold
                        // presentation runs first. OnFreeSpinsPotOfGoldComplete then resumes the
                        // win cycle. This check is reached only when NewWilds is not null.
                        if (HasPotOfGoldDuringFreeSpins(freeSpinSummary)) {
                            StartPotOfGold(freeSpinSummary);
                            return;
                        }
                    }
                    }
                }
            else {
                M_State = EState.eWinPresentation;
                nWin = lastSpinResult.SpinResult.TotalWin;
                if (lastSpinResult.SpinResult.Bonus != null) {
                    // The base-spin line win is TotalWin less this round's bonus win.
                    // isCheckPlusWin is set so that a bonus with no line win still reaches the
                    // presentation below.
                    nWin -= lastSpinResult.SpinResult.Bonus.TotalBonusWinThisRound;
                    isCheckPlusWin = true;

                    // The current item's type picks the status from the properties last populated.
                    // A scatter item with reels to respin means a respin; without them it means
                    // free spins.
                    switch (lastSpinResult.SpinResult.Bonus.BonusData[iBonusIdx].BonusType) {
                    case "RAINBOW-FEATURE":
                        eBonusStatus = E_BonusStatus.eRainbow;
                        break;
                    case "SCATTER-FEATURE":
                        if (lPLFreeSpinProperties.ReelsToRespin != null && lPLFreeSpinProperties.ReelsToRespin.Length > 0
                            ) {
                            eBonusStatus = E_BonusStatus.eRespin;
                        }
                        else {
                            eBonusStatus = E_BonusStatus.eFreespin;
                        }
                        break;
                    default:
                        break;
                    }
                    if (UISlotMachine != null) UISlotMachine.SetIsBtnSpinEnable(false);
                }
                else if (!M_bIsFreeSpin) {
                    if (UISlotMachine != null) UISlotMachine.SetPlayerCanSpin(false);
                }
            }

            if(nWin > 0 || isCheckPlusWin) {
                // A rainbow item plays the pot-of-gold presentation, and OnBonusComplete continues
                // the flow. The balance shows only the rainbow win on top of the base balance.
                if (eBonusStatus == E_BonusStatus.eRainbow) {
                    StartPotOfGoldWin();
                    Singleton<MyInfo>.Instance.Balance = BaseBalance + RainbowWin;
                    return;
                }
                else if(eBonusStatus == E_BonusStatus.eRespin && lastSpinResult.SpinResult.ReelWins.Length == 0) {
                    StartRespin();
                }
                else {
                    SetupValuesAndStartWinCycle(nWin, TotalBetMoney);
                }

                if(M_bIsFreeSpin) {
                    if (isCheckPlusWin) {
                        dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, freeSpinBonus.SpinSummaries[FreeSpinIdx].RetriggerAmount.ToString());
                    }
                    SetupBalanceForEachFreeSpinFinished();
                }
                else {
                    // In a base spin the bonus wins are held back from the balance, and later
                    // steps add them as each one is shown.
                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                }
            }
            else {
                // With no win, the next free spin plays if any remain. Otherwise the full balance
                // is shown and the game ends free spins, goes on auto-spinning or returns to
                // betting.
                if (PlayFreeSpin(false)) {
                    ToggleUIByFreeSpinCount(M_lFreeSpinCount);
                }
                else {
                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
                    if (M_bIsFreeSpin) {
                        if (UISlotMachine != null) UISlotMachine.SetIsBtnSpinEnable(false);
                        StopFreeSpins();
                    }
                    else {
                        if (PlayAutoSpin()) {
                            // do nothing
                        }
                        else {
                            M_State = EState.eBet;
                            if (!M_bIsFreeSpin) {
                                if (UISlotMachine != null) UISlotMachine.SetPlayerCanSpin(false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Balance is CurrentBalance less all bonus wins, plus the wins of the free spins played so
        /// far, the scatter prize and the rainbow win. For example, 12,000 − 3,000 + (400 + 600) +
        /// 200 + 0 gives 10,200, and 1,000 is shown as the current bonus win.
        /// </summary>
        void SetupBalanceForEachFreeSpinFinished() {
            long nScatterPrize = lPLFreeSpinProperties.RespunScatterWins.First().Prize;
            long CurBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
            long lBouseAccumulateWin = GetBonusAccumulateWin();
            CurBalance += lBouseAccumulateWin + (long)nScatterPrize + RainbowWin;
            Singleton<MyInfo>.Instance.Balance = CurBalance;
            if (UISlotMachine != null) {
                UISlotMachine.SetBounsCurrentWin(lBouseAccumulateWin.ToString(), true);
            }

            ToggleUIByFreeSpinCount(M_lFreeSpinCount);
        }

        /// <summary>
        /// Only disables the spin button; freeSpinCount does not change what it does.
        /// </summary>
        void ToggleUIByFreeSpinCount(long freeSpinCount) {
            if (UISlotMachine != null) {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }
        }

        /// <summary>
        /// Sums TotalWonThisRound over the first M_iFreeSpinsPlayed summaries; with none played it
        /// gives 0.
        /// </summary>
        private long GetBonusAccumulateWin() {
            long lBonusAcc = 0L;
            for(int i = 0; i < M_iFreeSpinsPlayed; i++) {
                lBonusAcc += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
            }
            return lBonusAcc;
        }

        /// <summary>
        /// True only when the summary and its RainbowFeature exist and RainbowTriggered is set.
        /// </summary>
        bool HasPotOfGoldDuringFreeSpins(LPLSpinSummary spinSummary) {
            if (spinSummary == null || spinSummary.RainbowFeature == null || !spinSummary.RainbowTriggered) {
                return false;
            }
            return spinSummary.RainbowTriggered;
        }

        void SetupValuesAndStartWinCycle(long nWin, long nBetAmount, bool isPlayResultWin = false) {
            // OnCycleComplete is subscribed before the cycle starts so it runs when the cycle
            // ends. The result-win coroutine starts with no delay.
            reelPlayer.WinCycle.CycleComplete += OnCycleComplete;
            StartWinCycle(nWin, nBetAmount);
            StartCoroutine(OnResultWin(0f, nWin, isPlayResultWin));
        }

        protected override void StartWinCycle(long nWin, long nBetAmount)
        {
            // The reel player is told the status before either path runs. After a rainbow feature,
            // the line win and big win play directly, and the stored status is reset so the next
            // cycle takes the base path.
            lplReelPlayer.SetBonusStatus(eBonusStatus);
            if (ePrevBonusStataus == E_BonusStatus.eRainbow) {
                StartLineWin();
                bool isBigWin = bigWin.StartBigWin(nWin, nBetAmount);
                ePrevBonusStataus = E_BonusStatus.eNone;
            }
            else
                base.StartWinCycle(nWin, nBetAmount);
        }

        protected override void OnCycleComplete (object sender, System.EventArgs e)
        {
            // Free spins go on while the count is above zero, and stop at zero. If PlayFreeSpin
            // declines, the state returns to betting unless a free spin is already under way.
            reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;
            if (M_bIsFreeSpin) {
                CheckIfClearLockWild();
                if (M_lFreeSpinCount > 0) {
                    if (!PlayFreeSpin(false)) {
                        if (M_State == EState.eFreeSpin) return;
                        M_State = EState.eBet;
                    }
                }
                else {
                    StopFreeSpins();
                }
            }
            else {
                bool hasBonus = !(null == lastSpinResult.SpinResult.Bonus);

                if (hasBonus) {
                    switch (eBonusStatus)
                    {
                        case E_BonusStatus.eRainbow:
                            // A rainbow needs nothing here, since its flow runs through
                            // OnBonusComplete.
                            break;
                        case E_BonusStatus.eFreespin:
                            StopWinCycle();
                            M_State = EState.eFreeSpinIntro;
                            if (UISlotMachine != null) {
                                UISlotMachine.SetFreeSpinUI();
                                UISlotMachine.SetIsBtnSpinEnable(false);
                            }
                            //Freespin case. Highlight scatter symbols
                            IList<LPLScatterInfo> freeSpinScatters = FindScatterInfosFromReelIndexes(new int[] { 0, 1, 2, 3, 4 });
                            // Both animations are applied to the scatter positions found on all
                            // five reels.
                            IList<int> scatterIndexes = new List<int>(freeSpinScatters.Select(x => x.symbolIndex));
                            lplReelPlayer.ToggleSpecifySymbolsAnimation(scatterIndexes, "CelticRing", true);
                            lplReelPlayer.ToggleSpecifySymbolsAnimation(scatterIndexes, "ScatterWin", true);

                            long lLineWin = lastSpinResult.SpinResult.TotalLineWins;
                            long lScatterWin = lPLFreeSpinProperties.RespunScatterWins.First().Prize;
                            // The balance now adds the scatter prize, line win and rainbow win to
                            // the base balance. For example, 8,000 + 200 + 300 + 0 gives 8,500;
                            // the free-spin wins are added later.
                            Singleton<MyInfo>.Instance.Balance = BaseBalance + lScatterWin + lLineWin + RainbowWin;
                            Coroutine win = StartCoroutine(OnResultWin(0f, lScatterWin + lLineWin + RainbowWin, false));
                            // Unity's Invoke calls StartFreeSpins by name after the delay.
                            // OnSpin's CancelInvoke can drop it if the player spins in a free-spin
                            // idle or win state.
                            Invoke("StartFreeSpins", WaitToFreeSpinTransition);
                            break;
                        case E_BonusStatus.eRespin:
                            // Here the respin follows the line-win cycle; OnReelSpinFinished only
                            // starts it directly when there are no reel wins.
                            StopWinCycle();
                            StartRespin();
                            break;
                    }
                }
                else {
                    if (PlayAutoSpin()) {
                        // do nothing
                    }
                    else {
                        M_State = EState.eBet;
                        if (UISlotMachine != null)
                        {
                            if (!M_bIsFreeSpin)
                            {
                                UISlotMachine.SetPlayerCanSpin(false);
                            }
                        }
                    }
                }
            }
        }

        void StartPotOfGoldWin() {
            // Uses the base-spin properties' prize layout and picks; OnBonusComplete takes over
            // when the reel player raises EvBonusComplete.
            LPLPotOfGoldInfo[] potOfGoldInfos = GetLPLPotOfGoldInfos(lPLFreeSpinProperties);
            lplReelPlayer.ShowPotOfGoldWin(potOfGoldInfos);
            lplReelPlayer.EvBonusComplete += OnBonusComplete;
        }

        void StartPotOfGold(LPLSpinSummary spinSummary) {
            if (spinSummary == null || !spinSummary.RainbowTriggered) {
                return;
            }
            // The free-spin variant reads the layout from the summary's rainbow feature. Its
            // completion waits 0.5 s and then runs WaitForStartWinCycle.
            LPLPotOfGoldInfo[] potOfGoldInfos = GetLPLPotOfGoldInfos(spinSummary.RainbowFeature.PrizesConfig, spinSummary.RainbowFeature.Picks);
            lplReelPlayer.ShowPotOfGoldWin(potOfGoldInfos);
            lplReelPlayer.EvBonusComplete += OnFreeSpinsPotOfGoldComplete;
        }

        void OnFreeSpinsPotOfGoldComplete(object sender, EventArgs e) {
            lplReelPlayer.EvBonusComplete -= OnFreeSpinsPotOfGoldComplete;
            Invoke("WaitForStartWinCycle", 0.5f);
        }

        /// <summary>
        /// The balance is updated before the win cycle of the free spin just played starts.
        /// </summary>
        void WaitForStartWinCycle() {
            SetupBalanceForEachFreeSpinFinished();
            long nWin = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
            SetupValuesAndStartWinCycle(nWin, TotalBetMoney);
        }

        /// <summary>
        /// Walks prizesConfig reel by reel and symbol by symbol. "*" cells are skipped, each
        /// POT_OF_GOLD cell takes the next pick's prize in order, and any other cell gets prize 0.
        /// Reel 0 [*, POT_OF_GOLD, X] and reel 1 [POT_OF_GOLD] with picks [50, 80] give (0,1,50),
        /// (0,2,0), (1,0,80). The layout needs no more POT_OF_GOLD cells than picks, and no more
        /// than picks.Length + 1 non-"*" cells; unfilled slots stay null.
        /// </summary>
        LPLPotOfGoldInfo[] GetLPLPotOfGoldInfos(Reel[] prizesConfig, PotOfGoldInfo[] picks) {
            int potOfGoldIndex = 0;
            int infoIndex = 0;
            LPLPotOfGoldInfo[] infos = new LPLPotOfGoldInfo[picks.Length + 1];
            for (int reelIndex = 0; reelIndex < prizesConfig.Length; reelIndex++) {
                for (int symbolIndex = 0; symbolIndex < prizesConfig[reelIndex].Symbols.Length; symbolIndex++) {
                    if (prizesConfig[reelIndex].Symbols[symbolIndex].Symbol.Equals("*")) {
                        continue;
                    }
                    else if (prizesConfig[reelIndex].Symbols[symbolIndex].Symbol.Equals("POT_OF_GOLD")) {
                        infos[infoIndex] = new LPLPotOfGoldInfo(reelIndex, symbolIndex, picks[potOfGoldIndex].Prize);
                        infoIndex++;
                        potOfGoldIndex++;
                        if (potOfGoldIndex > infos.Length)
                            break;
                    }
                    else {
                        infos[infoIndex] = new LPLPotOfGoldInfo(reelIndex, symbolIndex, 0);
                        infoIndex++;
                    }
                }
            }
            return infos;
        }

        LPLPotOfGoldInfo[] GetLPLPotOfGoldInfos(LPLFreeSpinProperties properties) {
            return GetLPLPotOfGoldInfos(properties.PrizesConfig, properties.Picks);
        }

        void OnBonusComplete(object sender, EventArgs e) {
            lplReelPlayer.EvBonusComplete -= OnBonusComplete;
            // Kept so StartWinCycle can tell that a rainbow presentation just ended.
            ePrevBonusStataus = eBonusStatus;


            // A further bonus item and no line wins: the rainbow win is shown and the next item is
            // loaded. If that item respins, the respin starts. Otherwise free spins are set up and
            // OnReelSpinFinished runs again, with the status kept at eFreespin, so the win cycle
            // leads to OnCycleComplete's free-spin intro.
            if (HasNextBonusDataItem() && lastSpinResult.SpinResult.TotalLineWins == 0) { //Bonus Rainbow  -> Scatter
                StartCoroutine(OnResultWin(0, RainbowWin, false));
                Singleton<MyInfo>.Instance.Balance = BaseBalance + RainbowWin;
                iBonusIdx++;
                PopulateFreeSpinPropertiesByIndex(iBonusIdx);
                if (IsTriggerRespin(iBonusIdx)) {
                    eBonusStatus = E_BonusStatus.eRespin;
                    StartRespin();
                }
                else {
                    if (lPLFreeSpinProperties != null && lPLFreeSpinProperties.NumberOfSpins > 0) {
                        SetupValuesForFreeSpins();
                    }
                    OnReelSpinFinished(null, new Genesis.Presentation.Reels.Events.ReelSetSpinCompleteEvent());
                }
            }
            else if (lastSpinResult.SpinResult.TotalLineWins > 0 && ePrevBonusStataus == E_BonusStatus.eRainbow) {    // Bonus RainBow -> Branch Rainbow + Line
                StartCoroutine(OnResultWin(0, RainbowWin, false));
                // The rainbow win is read into a local before Bonus may be set to null, after
                // which RainbowWin would return 0.
                long lLineWin = RainbowWin;
                Singleton<MyInfo>.Instance.Balance = BaseBalance + lLineWin;
                // A following scatter item is prepared now, either as a respin status or as free
                // spins, for OnCycleComplete to act on. Without a following item, Bonus is cleared
                // so OnCycleComplete takes the no-bonus path.
                if (HasNextBonusDataItem()) {
                    if (lastSpinResult.SpinResult.Bonus.BonusData[iBonusIdx + 1].BonusType.Equals("SCATTER-FEATURE")) {
                        iBonusIdx++;
                        PopulateFreeSpinPropertiesByIndex(iBonusIdx);
                        if (IsTriggerRespin(iBonusIdx)) {
                            eBonusStatus = E_BonusStatus.eRespin;
                        }
                        else {
                            SetupValuesForFreeSpins();
                        }
                    }
                }
                else {
                    lastSpinResult.SpinResult.Bonus = null;
                }

                // After 1.5 s the line wins are added to the balance and the line-win cycle
                // starts.
                Coroutine result = StartCoroutine(WaitForUpdateBalance(BaseBalance + lLineWin + lastSpinResult.SpinResult.TotalLineWins, 1.5f));
            }
            else {
                // Otherwise the current item decides. A rainbow alone shows the full balance and
                // plays the whole TotalWin cycle with the bonus cleared. A scatter after a respin
                // either sets up free spins, when the respin has spin summaries, or clears the
                // bonus. OnCycleComplete is then called directly.
                switch (lastSpinResult.SpinResult.Bonus.BonusData[iBonusIdx].BonusType) {
                case "RAINBOW-FEATURE": {
                        Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
                        lastSpinResult.SpinResult.Bonus = null;
                        SetupValuesAndStartWinCycle(lastSpinResult.SpinResult.TotalWin, TotalBetMoney);
                    }
                    break;
                case "SCATTER-FEATURE": {
                        if (IsTriggerFreeSpinAfterRespin()) {
                            PopulateFreeSpinPropertiesByIndex(iBonusIdx);
                            SetupValuesForFreeSpins();
                        }
                        else {
                            lastSpinResult.SpinResult.Bonus = null;
                        }
                        
                        StopWinCycle();
                        OnCycleComplete(null, EventArgs.Empty);
                    }
                    break;
                default:
                    return;
                }
            }
        }

        /// <summary>
        /// The flag is cleared only when the reel player reports it set.
        /// </summary>
        void ClearPotOfGoldFlag() {
            if (lplReelPlayer.IsTriggeredPotOfGold) {
                lplReelPlayer.ClearPotOfGoldFlag();
            }
        }

        /// <summary>
        /// The free-spin count comes from the loaded bonus, the played count restarts at 0, and the
        /// status makes OnCycleComplete open the free-spin intro.
        /// </summary>
        void SetupValuesForFreeSpins() {
            M_lFreeSpinCount = freeSpinBonus.FreeSpins;
            M_iFreeSpinsPlayed = 0;
            eBonusStatus = E_BonusStatus.eFreespin;
        }

        /// <summary>
        /// Runs as a coroutine: after the delay it sets the balance, then starts the line-win
        /// cycle.
        /// </summary>
        IEnumerator WaitForUpdateBalance(long balance, float delay) {
            yield return new WaitForSeconds(delay);
            Singleton<MyInfo>.Instance.Balance = balance;
            SetupValuesAndStartWinCycle(lastSpinResult.SpinResult.TotalLineWins, TotalBetMoney);
        }

        /// <summary>
        /// Respins the reels the scatter feature names: the scatters on the other reels play, then
        /// those reels spin and stop on the respun reels; OnBonusComplete goes on from there.
        /// </summary>
        void StartRespin() {
            // Respin reel indexes from the properties, as ints.
            List<int> reelsToRespin = lPLFreeSpinProperties.ReelsToRespin.Select(x => (int)x).ToList();
            // A respun reel stops on its top symbol's one-based position, the form in which
            // LPLScrollingReel counts respin stops.
            List<long> reelStopPositions = reelsToRespin.Select(x => lPLFreeSpinProperties.RespunReels[x].Symbols[0].ReelPosition).ToList();
            // Reels that are not respun are held. With 5 columns and reels [3, 4] respun, the held
            // reels are [0, 1, 2].
            int[] allReels = Linq.Range(0, reelPlayer.Reels.Columns).ToArray();
            int[] heldReels = allReels.Except(reelsToRespin).ToArray();

            // Subscribed before the respin starts, so OnBonusComplete runs when the reel player
            // reports the bonus done.
            lplReelPlayer.EvBonusComplete += OnBonusComplete;
            // The scatters of all reels are passed only when the properties carry spin summaries;
            // otherwise null is passed.
            lplReelPlayer.StartRespin(reelsToRespin, reelStopPositions, FindScatterInfosFromReelIndexes(heldReels),
                HasFreeSpinData() ? FindScatterInfosFromReelIndexes(allReels) : null);
        }

        /// <summary>
        /// The scatters on the given reels: of the respun reels once the feature has respun them,
        /// else of the spin.
        /// </summary>
        IList<LPLScatterInfo> FindScatterInfosFromReelIndexes(int[] reelIndexes) {
            Reel[] reels = lPLFreeSpinProperties.RespunReels ?? lastSpinResult.SpinResult.Reels;
            List<LPLScatterInfo> scatterInfos = new List<LPLScatterInfo>();
            foreach (int reelIndex in reelIndexes) {
                // Each reel index must be within the chosen reels array; scatters are recorded as
                // reel index and row.
                for (int row = 0; row < reels[reelIndex].Symbols.Length; row++) {
                    if (reels[reelIndex].Symbols[row].Symbol.Equals("SCATTER")) {
                        scatterInfos.Add(new LPLScatterInfo(reelIndex, row));
                    }
                }
            }
            return scatterInfos;
        }

        /// <summary>
        /// The parameter shadows the field. True only when the item at that index is a scatter item
        /// and ReelsToRespin is non-empty; Bonus must not be null.
        /// </summary>
        bool IsTriggerRespin(int iBonusIdx) {
            bool bAvailable = false;
            if (lastSpinResult.SpinResult.Bonus.BonusData != null && lastSpinResult.SpinResult.Bonus.BonusData.Length > iBonusIdx) {
                if (lastSpinResult.SpinResult.Bonus.BonusData[iBonusIdx].BonusType.Equals("SCATTER-FEATURE") &&
                lPLFreeSpinProperties.ReelsToRespin != null) {
                    bAvailable = lPLFreeSpinProperties.ReelsToRespin.Length > 0;
                }
            }
            return bAvailable;
        }

        protected override void PlayerFreeSpinBegin ()
        {
            base.PlayerFreeSpinBegin ();
            // Leftover symbol animations stop once the base class has begun the free spin.
            if (lplReelPlayer.IsPlaySymbolAnimations) {
                lplReelPlayer.StopAllSymbolAnimations();
            }
        }

        /// <summary>
        /// Throws when Bonus is null. With two items and iBonusIdx 0 it returns true; with
        /// iBonusIdx 1 it returns false.
        /// </summary>
        bool HasNextBonusDataItem() {
            if (lastSpinResult.SpinResult.Bonus == null)
                throw new Exception("Check has next bonus data item but null bonus data");
            return lastSpinResult.SpinResult.Bonus.BonusData.Length > iBonusIdx + 1;
        }

        /// <summary>
        /// Free spins follow a respin only when the status is eRespin and the properties hold spin
        /// summaries.
        /// </summary>
        bool IsTriggerFreeSpinAfterRespin() {
            return eBonusStatus == E_BonusStatus.eRespin ? HasFreeSpinData() : false;
        }

        bool HasFreeSpinData() {
            return lPLFreeSpinProperties.SpinSummaries != null ? lPLFreeSpinProperties.SpinSummaries.Length > 0 : false;
        }

        /// <summary>
        /// Flattens non-"*" cells reel by reel as reel × rows + row, using each reel's own symbol
        /// count. With 3 rows per reel, a wild at reel 2, row 1 becomes 7.
        /// </summary>
        List<int> MakeLockWildData(Reel[] newWild) {
            List<int> byWilds = new List<int>();
            for (int nReel = 0; nReel < newWild.Length; ++nReel) {
                for (int nSymbol = 0; nSymbol < newWild[nReel].Symbols.Length; ++nSymbol) {
                    if (newWild[nReel].Symbols[nSymbol].Symbol.Equals("*")) continue;
                    int iSpinDataSymbol = nReel * newWild[nReel].Symbols.Length + nSymbol;
                    byWilds.Add(iSpinDataSymbol);
                }
            }
            return byWilds;
        }

        void StartLockWildTransition(List<int> newWild) {
            // Subscribed before the transition starts; OnLockWildComplete carries on the free
            // spin.
            lplReelPlayer.EvOnWildLockComplete += OnLockWildComplete;
            lplReelPlayer.StartLockWildTransition(newWild);
        }

        /// <summary>
        /// Finishes the free spin that the lock-wild animation interrupted in OnReelSpinFinished. A
        /// win leads to a pot-of-gold presentation or a win cycle, and the balance is set by the
        /// same formula as SetupBalanceForEachFreeSpinFinished. No win plays the next free spin or
        /// ends free spins. Without freeSpinBonus, the state goes back to betting.
        /// </summary>
        void OnLockWildComplete(object sender, EventArgs e) {
            lplReelPlayer.EvOnWildLockComplete -= OnLockWildComplete;
            M_State = EState.eFreeSpinWinPresentation;
            if (freeSpinBonus == null) {
                M_State = EState.eBet;
                return;
            }
            bool isCheckPlusWin = false;
            bool hasPotOfGold = false;
            long nWin = 0;
            // The as cast yields null when the summary is of another type.
            LPLSpinSummary spinSummary = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1] as LPLSpinSummary;
            nWin = spinSummary.TotalWonThisRound;
            isCheckPlusWin = spinSummary.RetriggerAmount > 0;
            hasPotOfGold = HasPotOfGoldDuringFreeSpins(spinSummary);
            if (nWin > 0 || isCheckPlusWin) {
                if (hasPotOfGold)
                    StartPotOfGold(spinSummary);
                else
                    SetupValuesAndStartWinCycle(nWin, TotalBetMoney);

                if (M_bIsFreeSpin) {
                    if (isCheckPlusWin) {
                        dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify, spinSummary.RetriggerAmount.ToString());
                    }
                    // CurrentBalance less all bonus wins, plus the wins of played free spins, the
                    // scatter prize and the rainbow win.
                    long nScatterPrize = lPLFreeSpinProperties.RespunScatterWins.First().Prize;
                    long CurBalance = lastSpinResult.CurrentBalance - lastSpinResult.SpinResult.TotalBonusWins;
                    long lBouseAccumulateWin = 0L;
                    for (int i = 0; i < M_iFreeSpinsPlayed; i++) {
                        lBouseAccumulateWin += freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
                    }
                    CurBalance += lBouseAccumulateWin + (long)nScatterPrize + RainbowWin;
                    Singleton<MyInfo>.Instance.Balance = CurBalance;
                    if (lplSlotUI != null) {
                        lplSlotUI.SetBounsCurrentWin(lBouseAccumulateWin.ToString(), true);
                        lplSlotUI.SetIsBtnSpinEnable(false);
                    }
                    else {
                    }
                }
            }
            else {
                if (PlayFreeSpin(false)) {
                    CheckIfClearLockWild();
                    if (lplSlotUI != null) lplSlotUI.SetIsBtnSpinEnable(false);
                }
                else {
                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
                    if (M_bIsFreeSpin) {
                        if (lplSlotUI != null) lplSlotUI.SetIsBtnSpinEnable(false);
                        StopFreeSpins();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the summary of the most recent free spin, so at least one free spin must have been
        /// played.
        /// </summary>
        void CheckIfClearLockWild() {
            if (lPLFreeSpinProperties.SpinSummaries[M_iFreeSpinsPlayed - 1].SymbolsUnlocked) {
                ClearLockWild();
            }
        }

        void ClearLockWild() {
            lplReelPlayer.ClearLockWild();
        }

        protected override IEnumerator FreeSpinStopDelay() {

            // Waits half the spin time when it is under 0.5 s, otherwise 0.5 s; 0.3 gives 0.15 and
            // 2.0 gives 0.5.
            yield return new WaitForSeconds((reelPlayer.SpinTime < 0.5f) ? reelPlayer.SpinTime / 2.0f : 0.5f);
            if (UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }
        }

        protected override void DoFreeSpinLogic() {
            if (lplSlotUI != null) lplSlotUI.SetIsBtnSpinEnable(false);

            // Stopping every coroutine also drops pending result-win and balance-update coroutines
            // from the last spin.
            StopAllCoroutines ();
            StopWinCycle ();
            M_State = EState.eFreeSpin;
            M_bIsFreeSpin = true;
            SpinReels ();

            llsFreeSpinResult = new List< List<string> >();
            // Built from the summary at M_iFreeSpinsPlayed before it is incremented, so it is the
            // spin being played now.
            for (int reelIndex = 0; reelIndex < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels.Length; ++reelIndex) {
                llsFreeSpinResult.Add (new List<string>());
                for (int symbolIndex = 0; symbolIndex < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels[reelIndex].Symbols.Length; ++symbolIndex) {
                    llsFreeSpinResult [reelIndex].Add (freeSpinBonus.SpinSummaries [M_iFreeSpinsPlayed].Reels [reelIndex].Symbols [symbolIndex].Symbol);
                }
            }

            // A retrigger adds spins before this one is counted. With 10 left, 0 played and a
            // retrigger of 5, the count ends at 14 with 1 played.
            long lRetrigger = freeSpinBonus.SpinSummaries [M_iFreeSpinsPlayed].RetriggerAmount;
            if (lRetrigger > 0) {
                M_lFreeSpinCount += lRetrigger;
            }

            M_iFreeSpinsPlayed++;
            M_lFreeSpinCount--;
            // OnReelSpinFinished is subscribed for this spin only; it unsubscribes itself when it
            // runs.
            reelPlayer.Reels.SpinComplete += OnReelSpinFinished;
            var FreeSpinStopDelay = StartCoroutine ("FreeSpinStopDelay");
            var ReelStopDelay = StartCoroutine ("ReelStopDelay");
        }

        protected override void OnStop() {
            // Free spins stop on the symbols prepared in DoFreeSpinLogic, and the list is cleared
            // so a quick stop right after does nothing.
            if (M_bIsFreeSpin) {
                lplReelPlayer.FreeSpinStop(llsFreeSpinResult);
                llsFreeSpinResult = null;
            }
            else {
                base.OnStop();
            }
            
        }

        protected override void OnQuickStop() {
            if (M_bIsFreeSpin) {
                // Only acts if OnStop has not already used the prepared symbols.
                if (llsFreeSpinResult != null)
                {
                    lplReelPlayer.FreeSpinQuickStop(llsFreeSpinResult);
                    llsFreeSpinResult = null;
                }
            }
            else {
                base.OnQuickStop();
            }
        }

        protected override void OnSpin() {
            switch (M_State) {
                case EState.eFreeSpinIdle:
                case EState.eFreeSpinWinPresentation:
                    // Pending Invoke calls, such as StartFreeSpins or WaitForStartWinCycle, are
                    // cancelled before the spin plays directly.
                    CancelInvoke();
                    bool bSpin = PlaySpin();
                    break;
                default:
                    base.OnSpin();
                    break;
            }
        }

        protected override void StopFreeSpins() {
            // The dialog's button goes to StopingFreeSpins, and its scene transition runs
            // MakeBaseGameReady.
            dialogMessage.OnBtnClecked += StopingFreeSpins;
            dialogMessage.OnSencetransitionCallback += MakeBaseGameReady;

            long lScatterPrize = lPLFreeSpinProperties.RespunScatterWins.First().Prize;
            // The free-spin win is the bonus total less the scatter prize and rainbow win,
            // formatted as full money for the result dialog.
            long lLineWin = lastSpinResult.SpinResult.TotalBonusWins- lScatterPrize - RainbowWin;
            string strFreeSpinWin = EVDALIX.Tools.CommonTools.MoneyFormat(lLineWin, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
            dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinResultNotify, strFreeSpinWin);
        }
    }
}
