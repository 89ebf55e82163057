/*
 * Runs a reel slot machine on top of the base SlotMachine class, adding gem points, a bonus
 * selector and three bonus games. Each spin response is unpacked in order: base-spin wins and stop
 * positions from the BASE_SPIN bonus record, then the gem count from the point state. Once the
 * reels stop, the gem bar or the win cycle runs. When the server lists playable features, the end
 * of the win cycle opens the bonus selector, and the chosen bonus replaces lastSpinResult and runs
 * the Cyclops, Hydra or Skeleton flow until MakeBaseGameReady restores the base game. Control
 * passes through event subscriptions, most of which the handler removes on its first call, and
 * through shared state: lastSpinResult, freeSpinBonus, M_iFreeSpinsPlayed, CurrentGemCount and
 * CurrentBonusType.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using Genesis.M4.Web.Client;
using Genesis.M4.Events;
using EVDALIX.Games.I0.I006;
using Genesis.M4.BusinessLogic;
using Reel = Genesis.M4.BusinessLogic.Reel;
using System;
using Genesis.M4.BusinessLogic.Artifacts;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/SlotMachine")]
    public class JQSlotMachine : SlotMachine
    {
        /// <summary>
        /// Levels returned by JQBonusDefine.GetLevelByGemCount; level 3 switches the Cyclops bonus
        /// to its nested per-spin data.
        /// </summary>
        const int LEVEL_1 = 1;
        const int LEVEL_2 = 2;
        const int LEVEL_3 = 3;
        /// <summary>
        /// BonusType tag of the record holding base-spin reels and wins; ParseBaseSpinData does
        /// nothing unless the first bonus record carries it.
        /// </summary>
        public const string BASE_SPIN = "BaseSpin";
        public const string PLAYABLE_BONUSES = "PlayableBonuses";
        /// <summary>
        /// Point entry symbol whose Points value becomes CurrentGemCount in
        /// SetupGemCountAndPointData.
        /// </summary>
        public const string POINT_SHIELD = "SHIELD";
        public const string POINT_SCATTER = "SCATTER";

        /// <summary>
        /// Hidden while a bonus is being chosen or played, and shown again by
        /// ActiveBaseGameElements; raises OnGemUpdateFinished after ShowGemByCount.
        /// </summary>
        [SerializeField]
        public JQGemBarController GemBarController;

        /// <summary>
        /// Kept inactive from Start until StartBonusSelector; raises OnReceiveFeatureData carrying
        /// the chosen BonusType and the feature response.
        /// </summary>
        [SerializeField]
        public JQBonusSelector BonusSelector;

        /// <summary>
        /// 送到Bonus時船相關動畫
        /// </summary>
        [SerializeField]
        public GameObject Sail;

        /// <summary>
        /// 轉移場景時相關動畫
        /// </summary>
        [SerializeField]
        public Animator ChangeSceneAnimator;

        /// <summary>
        /// 骷髖頭 選盔甲 點數物件
        /// </summary>
        [SerializeField]
        public SkeletonsFeatureSelectPanel objSkeletonShieldsSelectPanel;

        /// <summary>
        /// Activated when the Cyclops bonus starts and deactivated through its controller in
        /// MakeBaseGameReady.
        /// </summary>
        [SerializeField]
        public GameObject CyclopsAnimationObject;

        /// <summary>
        /// Fetched once in Start; stays null if CyclopsAnimationObject is not assigned.
        /// </summary>
        private CyclopsFeatureAnimationController cyclopsAnimationController;

        /// <summary>
        /// Active only between the Hydra bonus entry and MakeBaseGameReady.
        /// </summary>
        [SerializeField]
        public GameObject HydraSelectColliders;

        [SerializeField]
        public HydraAnimationController HydraAnimController;

        /// <summary>
        /// None means no bonus is in progress; MakeBaseGameReady resets to it after each bonus.
        /// </summary>
        public enum BonusType
        {
            None = 0,
            Cyclops = 1,
            Hydra = 2,
            Skeleton = 3
        }

        protected JQFreeSpinProperties jqFreeSpinProperties;
        /// <summary>
        /// Filled by ParseBaseSpinData and left unchanged by responses that carry no BASE_SPIN
        /// record.
        /// </summary>
        protected JQBaseSpinProperties baseSpinProperties;
        /// <summary>
        /// Level-3 Cyclops data; the same object is assigned to freeSpinBonus, so spin summaries
        /// are read through either reference.
        /// </summary>
        JQCyclopsLv3FreeSpinProperties jqCyclopsLv3FreeSpinProperties;
        /// <summary>
        /// One entry per spin summary, in the same order, so the entry for the spin just played is
        /// at M_iFreeSpinsPlayed - 1.
        /// </summary>
        IList<JQCyclopsLv3BonusProperties> jqCyclopsLv3BonusProperties;

        /// <summary>
        /// Copy of the server's current points, echoed back in every spin request built by
        /// CreateSpinRequest.
        /// </summary>
        PointData[] pointDataContainer;
        /// <summary>
        /// Array copy of the response bonus records, taken in ParseBaseSpinData before Bonus is
        /// cleared.
        /// </summary>
        BonusData[] bonusDataCopy;
        /// <summary>
        /// Symbol names per reel handed to Stop and QuickStop; rebuilt by every
        /// SetupReelStopPositions call, free spins included.
        /// </summary>
        IList<IList<string>> baseGameStopReelSymbols;

        /// <summary>
        /// Set when feature data arrives; it selects the branches in DoFreeSpinLogic,
        /// SetFreeSpinBonusData and MakeBaseGameReady.
        /// </summary>
        BonusType CurrentBonusType;
        /// <summary>
        /// Pick list built by GetHydraBonusData; set back to null when the Hydra bonus is torn
        /// down.
        /// </summary>
        IList<HydraData> hydraData;

        /// <summary>
        /// Shield positions for the Skeleton symbol-select feature, keyed by flattened symbol index
        /// and ordered by it; created lazily and cleared after every Skeleton spin.
        /// </summary>
        SortedList<int, string> m_shieldsData;

        /// <summary>
        /// Fixed game identifier string handed to the base class.
        /// </summary>
        protected override string GameInitName
        {
            get
            {
                return "JASON_V2";
            }
        }

        /// <summary>
        /// Null when reelPlayer is not a JQSlotMachineReelPlayer.
        /// </summary>
        JQSlotMachineReelPlayer jqReelPlayer
        {
            get
            {
                return reelPlayer as JQSlotMachineReelPlayer;
            }
        }

        /// <summary>
        /// Set only from server point state in SetupGemCountAndPointData; the gem bar animations in
        /// UpdateGemCount do not change it.
        /// </summary>
        int CurrentGemCount
        {
            get;
            set;
        }

        int CurrentLevel
        {
            get
            {
                return JQBonusDefine.GetLevelByGemCount(CurrentGemCount);
            }
        }


        /// <summary>
        /// Taken from the init state and from each spin state, and sent back as the key of the next
        /// spin request.
        /// </summary>
        public string SpinRequestKey
        {
            get;
            private set;
        }

        /// <summary>
        /// True only when the current response lists at least one playable feature; every link of
        /// the chain is null-checked.
        /// </summary>
        bool HasBeenTriggerBonus
        {
            get
            {
                return lastSpinResult.SpinResult.State != null
                && lastSpinResult.SpinResult.State.PlayableFeatures != null
                && lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures != null
                && lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures.Count() > 0;
            }
        }

        JQScrollingReelSet jqScrollingReelSet
        {
            get
            {
                return this.ReelPlayer.Reels as JQScrollingReelSet;
            }
        }

        JQSlotMachineDialogMessage jqDialogMessage
        {
            get
            {
                return dialogMessage as JQSlotMachineDialogMessage;
            }
        }

        /// <summary>
        /// Balance before this response's total win: a CurrentBalance of 1500 with a TotalWin of
        /// 200 gives 1300. After a bonus is chosen, lastSpinResult holds the feature response, so
        /// this value is then taken from it.
        /// </summary>
        long BaseBalance
        {
            get
            {
                return lastSpinResult.CurrentBalance - (lastSpinResult.SpinResult.TotalWin);
            }
        }

        /// <summary>
        /// Set by ParseBaseSpinData; added to BaseBalance when balances are rebuilt during bonuses.
        /// </summary>
        public long TotalScatterWins
        {
            get;
            private set;
        }

        public long TotalLineWins
        {
            get;
            private set;
        }

        /// <summary>
        /// Hides the selector so it appears only through StartBonusSelector, and caches the Cyclops
        /// controller.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (BonusSelector != null)
            {
                BonusSelector.gameObject.SetActive(false);
            }

            if (CyclopsAnimationObject != null)
            {
                cyclopsAnimationController = CyclopsAnimationObject.GetComponent<CyclopsFeatureAnimationController>();
            }
        }

        /// <summary>
        /// If the selector is still running when the component is destroyed, it picks a bonus at
        /// random before base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            RandomPickBonus();
            base.OnDestroy();
        }

        void RandomPickBonus()
        {
            if (BonusSelector.gameObject.activeSelf)
            {
                if (BonusSelector.IsRunning)
                {
                    BonusSelector.RandomPickBonus();
                }
            }
        }

        #region Base Spin
        /// <summary>
        /// Handles the server reply to a base spin: stores it, unpacks wins and stop positions,
        /// updates points, then waits for the reels to stop in OnReelSpinFinished.
        /// </summary>
        protected override void OnSpinComplete(object sender, SpinResponseEvent e)
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetPlayerStop();
            }

            // The handler unsubscribes itself, so it runs once per spin request.
            EvsaVoClient.Instance.spinCompleted -= OnSpinComplete;

            lastSpinResult = null;
            lastSpinResult = e.response;

            if (lastSpinResult.SpinResult.State != null)
                SpinRequestKey = lastSpinResult.SpinResult.State.SpinRequestKey;

            ParseBaseSpinData();
            // Stop positions must be set before the reels finish; they come from
            // baseSpinProperties, which ParseBaseSpinData has just refreshed.
            SetupReelStopPositions(baseSpinProperties.Reels);
            if (e.response.SpinResult.State != null && e.response.SpinResult.State.PointsState != null)
                SetupGemCountAndPointData(e.response.SpinResult.State.PointsState);
            M_State = (M_bIsFreeSpin ? EState.eFreeSpinWinPresentation : EState.eWinPresentation);
            reelPlayer.Reels.SpinComplete += OnReelSpinFinished;

            // If the wait for this response timed out, the reels are stopped at once on the
            // positions just set.
            if (bIsWaitResultTimeout)
                StopAllReels();
            // The bonus records have already been copied into baseSpinProperties and the ReelWins
            // and ScatterWins arrays, so they are dropped from the stored response.
            lastSpinResult.SpinResult.Bonus = null;
        }

        /// <summary>
        /// Builds one runner entry per playable feature: index i selects both the bonus type and
        /// the feature. All entries share the level from the current gem count, so three features
        /// at a level-2 gem count give three level-2 entries for indexes 0 to 2.
        /// </summary>
        void SetupFeatureRunRequestToEachBonus()
        {
            if (!HasBeenTriggerBonus)
                return;

            var playableFeatures = lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures;
            var infoes = new List<JQBonusFeatureRunnerInfo>();
            int level = 0;
            var type = BonusType.None;
            FeatureRunRequest featureRunner = null;
            for (int i = 0; i < playableFeatures.Length; i++)
            {
                level = JQBonusDefine.GetLevelByGemCount(CurrentGemCount);
                type = JQBonusDefine.GetBonusTypeByIndex(i);
                featureRunner = CreateFeatureRequest(i);

                infoes.Add(new JQBonusFeatureRunnerInfo
                {
                    Level = level,
                    BonusType = type,
                    FeatureRunner = featureRunner,
                });
            }
            BonusSelector.UpdateFeatureRunners(infoes, CurrentGemCount);
        }

        /// <summary>
        /// Chooses the next step once the base-spin reels stop. Win plus gems (and no bonus
        /// trigger): gem bar first, then the win cycle. Any other win: win cycle at once. No win:
        /// continue free spins, autospin, or return to betting with a possible gem update.
        /// </summary>
        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            reelPlayer.Reels.SpinComplete -= OnReelSpinFinished;
            long win = 0;
            M_State = EState.eWinPresentation;
            win = lastSpinResult.SpinResult.TotalWin;
            // A bonus trigger keeps the spin button off so that no spin can start before the bonus
            // selector opens.
            if (IsBaseSpinTriggeredBonus())
            {
                if (UISlotMachine != null)
                {
                    UISlotMachine.SetIsBtnSpinEnable(false);
                }
            }
            else
            {
                if (UISlotMachine != null)
                {
                    UISlotMachine.SetPlayerCanSpin(false);
                }
            }

            if (win > 0)
            {
                // When the spin also triggered a bonus, the gem animation is skipped and the win
                // cycle runs directly.
                if (IsNeedToUpdateGemCount() && !IsBaseSpinTriggeredBonus())
                {
                    UpdateGemCountBeforeLineWins(win);
                }
                else
                {
                    SetupValuesAndStartWinCycle(win);

                    Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
                }
            }
            else
            {
                // Returns early while free spins remain, leaving the balance to the free-spin
                // flow.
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

                Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;

                if (PlayAutoSpin())
                {

                }
                else
                {
                    M_State = EState.eBet;

                    // Even with no win, collected points still animate the gem bar before spinning
                    // is allowed again.
                    if (IsNeedToUpdateGemCount())
                    {
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetIsBtnSpinEnable(false);
                        }

                        UpdateGemCount();
                    }
                    else
                    {
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnCycleComplete is subscribed before the cycle starts, so the end of the cycle can lead
        /// on to the bonus selector.
        /// </summary>
        void SetupValuesAndStartWinCycle(long win)
        {
            reelPlayer.WinCycle.CycleComplete += OnCycleComplete;

            StartWinCycle(win, TotalBetMoney);
            StartCoroutine(OnResultWin(0f, win, false));
        }

        /// <summary>
        /// Only the first scatter win is checked: three or more of a kind (OfKind 3) counts as a
        /// trigger, OfKind 2 does not.
        /// </summary>
        bool IsBaseSpinTriggeredBonus()
        {
            return baseSpinProperties.ScatterWins != null
                && baseSpinProperties.ScatterWins.Length > 0
                && baseSpinProperties.ScatterWins.First().OfKind > 2;
        }

        /// <summary>
        /// Each reel's stop position is one less than the ReelPosition of its first listed symbol,
        /// so a first symbol at ReelPosition 12 gives stop position 11. The symbol names are saved
        /// in the same pass for Stop and QuickStop.
        /// </summary>
        void SetupReelStopPositions(IList<Genesis.M4.BusinessLogic.Reel> reels)
        {
            baseGameStopReelSymbols = new List<IList<string>>();

            for (int i = 0; i < reels.Count; i++)
            {
                var reel = reels[i];
                reelStopPositions[i] = reel.Symbols[0].ReelPosition - 1;

                baseGameStopReelSymbols.Add(new List<string>());
                foreach (var s in reel.Symbols)
                {
                    baseGameStopReelSymbols[i].Add(s.Symbol);
                }
            }
        }

        /// <summary>
        /// After the base handling, a response with playable features ends the win cycle and moves
        /// to the bonus intro instead of idling.
        /// </summary>
        protected override void OnCycleComplete(object sender, System.EventArgs e)
        {
            base.OnCycleComplete(sender, e);
            if (HasBeenTriggerBonus)
            {
                StopWinCycle();
                M_State = EState.eFreeSpinIntro;

                if (UISlotMachine != null)
                {
                    UISlotMachine.SetIsBtnSpinEnable(false);
                }

                StartBonusSelector();
            }
        }

        //Change to bonus selecting 
        void StartBonusSelector()
        {
            // Opens the bonus selector only after the ToBonus animator state exits. The handler
            // removes itself, so a later transition does not reopen the selector. Without
            // ChangeSceneAnimator, or without a ToBonuStateBehaviour on it, the selector is never
            // opened.
            if (GemBarController != null)
            {
                GemBarController.gameObject.SetActive(false);
            }

            if (ChangeSceneAnimator != null)
            {
                var state = ChangeSceneAnimator.GetBehaviour<ToBonuStateBehaviour>();
                if (state != null)
                {
                    System.EventHandler<System.EventArgs> gotoBonusEvent = null;
                    gotoBonusEvent = (object sender, System.EventArgs e) =>
                    {
                        state.OnExit -= gotoBonusEvent;

                        baseGameBackgroundToggle.ToggleEnabled(false);
                        freeSpinBackgroundToggle.ToggleEnabled(true);
                        BonusSelector.gameObject.SetActive(true);
                        // Feature runners are built after the selector is activated and before its
                        // intro starts, so the intro works with the current features.
                        SetupFeatureRunRequestToEachBonus();
                        BonusSelector.StartIntro();
                        BonusSelector.OnReceiveFeatureData += OnReceiveFeatureDataComplete;
                    };

                    state.OnExit += gotoBonusEvent;
                }

                // Playing Idle first makes the ToBonus trigger start from a known state.
                ChangeSceneAnimator.Play("Idle");
                ChangeSceneAnimator.SetTrigger("ToBonus");
            }
        }

        /// <summary>
        /// Builds the request for the feature at bonusIdx from the current order, reels and a fresh
        /// spin request that carries the key and points. It throws when no feature was triggered.
        /// </summary>
        FeatureRunRequest CreateFeatureRequest(int bonusIdx)
        {
            if (!HasBeenTriggerBonus)
                throw new Exception("Not trigger bonus yet that can't be create feature run request");
            else
                return new FeatureRunRequest
                {
                    Order = lastSpinResult.SpinResult.State.Order,
                    CurrentReels = lastSpinResult.SpinResult.Reels,
                    SpinRequest = CreateSpinRequest(),
                    FeatureToPlay = lastSpinResult.SpinResult.State.PlayableFeatures.PlayableFeatures[bonusIdx]
                };
        }

        /// <summary>
        /// Animates the gem bar up by the points collected this round, for example 12 current plus
        /// 3 collected shows 15. Spinning stays disabled until OnGemUpdateFinished.
        /// </summary>
        void UpdateGemCount()
        {
            if (!IsNeedToUpdateGemCount())
                return;

            if (UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }

            int count = lastSpinResult.SpinResult.State.PointsState.PointsCollectedThisRound.First().Points;
            int targetCount = CurrentGemCount + count;

            GemBarController.OnGemUpdateFinished += OnGemUpdateFinished;

            GemBarController.ShowGemByCount(targetCount);
        }

        /// <summary>
        /// Works like UpdateGemCount, but the finish handler starts the win cycle and sets the
        /// balance, so gems are shown before line wins. If no gem update is needed, nothing runs,
        /// including the win cycle.
        /// </summary>
        void UpdateGemCountBeforeLineWins(long win)
        {
            if (!IsNeedToUpdateGemCount())
                return;

            if (UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }

            int count = lastSpinResult.SpinResult.State.PointsState.PointsCollectedThisRound.First().Points;
            int targetCount = CurrentGemCount + count;

            EventHandler<System.EventArgs> onGemUpdateFinishedAndShowWins = null;
            onGemUpdateFinishedAndShowWins = (object s, System.EventArgs e) =>
            {
                GemBarController.OnGemUpdateFinished -= onGemUpdateFinishedAndShowWins;

                if (UISlotMachine != null)
                {
                    UISlotMachine.SetPlayerCanSpin(false);
                }

                this.SetupValuesAndStartWinCycle(win);

                Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
            };

            GemBarController.OnGemUpdateFinished += onGemUpdateFinishedAndShowWins;

            GemBarController.ShowGemByCount(targetCount);
        }

        /// <summary>
        /// Needs a positive first collected-points entry and a gem count below 30; at 30 gems no
        /// further update is animated.
        /// </summary>
        bool IsNeedToUpdateGemCount()
        {
            return lastSpinResult.SpinResult.State != null
                && lastSpinResult.SpinResult.State.PointsState != null
                && lastSpinResult.SpinResult.State.PointsState.PointsCollectedThisRound != null
                && lastSpinResult.SpinResult.State.PointsState.PointsCollectedThisRound.Length > 0
                && lastSpinResult.SpinResult.State.PointsState.PointsCollectedThisRound.First().Points > 0
                && CurrentGemCount < 30;
        }

        /// <summary>
        /// One-shot completion of UpdateGemCount; it only changes the button state.
        /// </summary>
        void OnGemUpdateFinished(object sender, System.EventArgs e)
        {
            GemBarController.OnGemUpdateFinished -= OnGemUpdateFinished;

            if (UISlotMachine != null)
            {
                UISlotMachine.SetPlayerCanSpin(false);
            }
        }

        /// <summary>
        /// Unpacks the BASE_SPIN record into baseSpinProperties and copies its line and scatter
        /// wins into the response so the base-class win presentation shows them. Missing lists
        /// become empty arrays and zero totals.
        /// </summary>
        void ParseBaseSpinData()
        {
            if (lastSpinResult.SpinResult.Bonus == null
                || lastSpinResult.SpinResult.Bonus.BonusData == null
                || lastSpinResult.SpinResult.Bonus.BonusData.First().BonusType != BASE_SPIN)
            {
                return;
            }

            // Because of the check above, the first BASE_SPIN record found here is also the first
            // record in the list.
            baseSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData.Where((x) => x.BonusType.Equals(BASE_SPIN)).First().Properties.PopulateArtifact<JQBaseSpinProperties>();

            lastSpinResult.SpinResult.ReelWins = new PaylineData[baseSpinProperties.LineWins == null ? 0 : baseSpinProperties.LineWins.Length];
            if (baseSpinProperties.LineWins != null)
                System.Array.Copy(baseSpinProperties.LineWins, lastSpinResult.SpinResult.ReelWins, baseSpinProperties.LineWins.Length);

            lastSpinResult.SpinResult.ScatterWins = new ScatterWin[baseSpinProperties.ScatterWins == null ? 0 : baseSpinProperties.ScatterWins.Length];
            if (baseSpinProperties.ScatterWins != null)
                System.Array.Copy(baseSpinProperties.ScatterWins, lastSpinResult.SpinResult.ScatterWins, baseSpinProperties.ScatterWins.Length);

            bonusDataCopy = new BonusData[lastSpinResult.SpinResult.Bonus.BonusData.Length];
            System.Array.Copy(lastSpinResult.SpinResult.Bonus.BonusData, bonusDataCopy, lastSpinResult.SpinResult.Bonus.BonusData.Length);

            TotalScatterWins = 0;
            if (baseSpinProperties.ScatterWins != null
                && baseSpinProperties.ScatterWins.Length > 0)
            {
                TotalScatterWins = baseSpinProperties.TotalScatterWins;
            }

            TotalLineWins = 0;
            if (baseSpinProperties.LineWins != null
                && baseSpinProperties.LineWins.Length > 0)
            {
                TotalLineWins = baseSpinProperties.TotalLineWins;
            }
        }

        /// <summary>
        /// Receives the chosen bonus and its response. lastSpinResult is replaced here, so later
        /// reads of Bonus, balances and TotalBonusWins use the feature response. The notify message
        /// key is set from the selector before the selector is hidden.
        /// </summary>
        void OnReceiveFeatureDataComplete(object sender, JQFeatureDataEvent e)
        {
            BonusSelector.OnReceiveFeatureData -= OnReceiveFeatureDataComplete;

            CurrentBonusType = e.Type;
            lastSpinResult = e.EventData.response;

            // Show scene transition notify message
            jqDialogMessage.ShowingMessageLocalizationKey = BonusSelector.GetBonusGameNotifyLocalizationKey(CurrentBonusType, CurrentLevel);

            BonusSelector.gameObject.SetActive(false);

            switch (e.Type)
            {
                case BonusType.Cyclops: //Cyclops
                    {
                        // The scene animator is turned off for the whole Cyclops bonus;
                        // ActiveBaseGameElements turns it back on.
                        ChangeSceneAnimator.enabled = false;

                        CyclopsAnimationObject.SetActive(true);

                        ReelPlayer.transform.position = Vector3.zero;

                        var jqReelPlayer = reelPlayer as JQSlotMachineReelPlayer;
                        jqReelPlayer.OnCyclopsFeatureSetUp();

                        // Must run after CurrentBonusType is set, because SetFreeSpinBonusData
                        // branches on it.
                        SetFreeSpinBonusData();


                        // Counters restart here: free spins left come from the bonus data and none
                        // have been played yet.
                        M_lFreeSpinCount = freeSpinBonus.FreeSpins;
                        M_iFreeSpinsPlayed = 0;


                        EventHandler<System.EventArgs> onPlayIntroFinished = null;
                        // Free spins start only after the Cyclops intro finishes, and reel
                        // scrolling switches to normal at that point.
                        onPlayIntroFinished = (object s, System.EventArgs EventArgs) =>
                        {
                            cyclopsAnimationController.OnPlayIntroFinished -= onPlayIntroFinished;
                            StartFreeSpins();
                            jqScrollingReelSet.SetScrollingNormal();

                        };
                        cyclopsAnimationController.OnPlayIntroFinished += onPlayIntroFinished;

                        cyclopsAnimationController.PlayIntro();
                    }

                    break;

                case BonusType.Hydra: //Hydra
                    // Hydra has no reels to spin: the win cycle is stopped, the shown win restarts
                    // from zero, and both backgrounds are turned off.
                    StopWinCycle();
                    StartCoroutine(OnResultWin(0f, 0L, false));

                    HydraAnimController.gameObject.SetActive(true);
                    // OnHeadCuttedOffEvent stays subscribed until MakeBaseGameReady removes it;
                    // OnBonusFinished removes itself.
                    HydraAnimController.OnBonusFinished += OnHydraBonusFinished;
                    HydraAnimController.OnHeadCuttedOffEvent += OnHydraHeadCuttedOff;

                    HydraSelectColliders.SetActive(true);

                    baseGameBackgroundToggle.ToggleEnabled(false);
                    freeSpinBackgroundToggle.ToggleEnabled(false);

                    hydraData = GetHydraBonusData();
                    HydraAnimController.Entry(hydraData);

                    SetBonusGameAudio();

                    break;

                // Skeleton has no intro: the state is set to idle and PlayFreeSpin is called
                // straight away.
                case BonusType.Skeleton: //Skeleton
                    ChangeSceneAnimator.enabled = false;
                    var jqReelPlayer1 = reelPlayer as JQSlotMachineReelPlayer;
                    jqReelPlayer1.OnSkeletonsFeatureSetUp();

                    SetFreeSpinBonusData();

                    M_lFreeSpinCount = freeSpinBonus.FreeSpins;
                    M_iFreeSpinsPlayed = 0;

                    M_State = EState.eFreeSpinIdle;

                    PlayFreeSpin(true);
                    break;
            }
        }

        /// <summary>
        /// Sums picks 0 to CuttedOffSequence in order, adding prize entries and multiplying the
        /// running total by a multiplier entry. Prizes 100 and 50 followed by a x3 entry at
        /// sequence 2 give (100 + 50) * 3 = 450. The balance is rebuilt from the base balance and
        /// base-spin wins plus this prize.
        /// </summary>
        void OnHydraHeadCuttedOff(object sender, HydraEventArgs e)
        {
            long prize = 0;
            if (hydraData != null)
            {
                if (hydraData.Count > 0)
                {
                    for (int index = e.CuttedOffSequence, i = 0; i <= index; i++)
                    {
                        if (!hydraData[i].IsMultiplierPicked)
                        {
                            prize += hydraData[i].Prize;
                        }
                        else
                        {
                            prize *= this.hydraData[i].Prize;
                        }
                    }
                }
                else
                {

                }
            }
            // Show result
            var state = StartCoroutine(OnResultWin(0f, prize, false));
            MyInfo.Instance.Balance = BaseBalance + TotalScatterWins + TotalLineWins + prize;
        }

        string GetBonusGameNotifyLocalizationKey(BonusType type, int level)
        {
            return BonusSelector.GetBonusGameNotifyLocalizationKey(type, level);
        }

        /// <summary>
        /// Turns the first bonus record into one entry per picked prize, labelled with the
        /// formatted amount. When a multiplier was picked, one more entry follows with label "x"
        /// and the multiplier, so two prizes and a multiplier of 3 give entries 0 and 1 plus entry
        /// 2 labelled x3.
        /// </summary>
        IList<HydraData> GetHydraBonusData()
        {
            var results = new List<HydraData>();

            if (this.lastSpinResult.SpinResult.Bonus.BonusData != null)
            {
                var bonusProperties = this.lastSpinResult.SpinResult.Bonus.BonusData.First().Properties.PopulateArtifact<JQHydraBonusProperties>();

                string label = string.Empty;
                if (bonusProperties != null)
                {
                    for (int i = 0; i < bonusProperties.PickedItems.Length; i++)
                    {
                        label = CommonTools.MoneyFormat(bonusProperties.PickedItems[i].Prize, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
                        results.Add(
                            new HydraData(i, label, bonusProperties.PickedItems[i].Prize, false));
                    }
                }
                else
                {

                }

                // The multiplier entry is appended last, so OnHydraHeadCuttedOff applies it to the
                // sum of every prize before it.
                if (bonusProperties.MultiplierPicked)
                {
                    label = string.Format("x{0}", bonusProperties.Multiplier);
                    results.Add(
                        new HydraData(bonusProperties.PickedItems.Length, label, bonusProperties.Multiplier, true)
                        );
                }
            }

            return results;
        }

        /// <summary>
        /// Shows the total bonus win; MakeBaseGameReady runs when the dialog raises its scene
        /// transition callback.
        /// </summary>
        void OnHydraBonusFinished(object sender, System.EventArgs e)
        {
            HydraAnimController.OnBonusFinished -= OnHydraBonusFinished;

            // Show result
            dialogMessage.OnSencetransitionCallback += MakeBaseGameReady;
            var result = CommonTools.MoneyFormat(this.lastSpinResult.SpinResult.TotalBonusWins, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
            dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinResultNotify, result);
        }

        /// <summary>
        /// Restores the base game and then tears down whichever bonus ran. CurrentBonusType is
        /// reset only after the switch, which needs it.
        /// </summary>
        protected override void MakeBaseGameReady()
        {
            base.MakeBaseGameReady();

            ActiveBaseGameElements();

            switch (CurrentBonusType)
            {
                case BonusType.Cyclops:
                    jqReelPlayer.EndCyclopsFeature();
                    cyclopsAnimationController.Exit();
                    cyclopsAnimationController.gameObject.SetActive(false);
                    break;

                case BonusType.Hydra:
                    HydraAnimController.Exit();
                    HydraSelectColliders.SetActive(false);
                    HydraAnimController.OnHeadCuttedOffEvent -= OnHydraHeadCuttedOff;
                    HydraAnimController.gameObject.SetActive(false);
                    hydraData = null;
                    // Only the Hydra branch calls OnTransitionFromBonus here.
                    OnTransitionFromBonus(this, EventArgs.Empty);
                    break;

                case BonusType.Skeleton:
                    var jqReelPlayer1 = reelPlayer as JQSlotMachineReelPlayer;
                    jqReelPlayer1.EndSkeletonsFeature();
                    break;
            }

            CurrentBonusType = BonusType.None;
        }

        /// <summary>
        /// Brings back the base scene and keeps spinning disabled until the ToBaseGame state exits.
        /// At that point the gem bar is updated from the current response if it collected points;
        /// otherwise the spin button is released.
        /// </summary>
        void ActiveBaseGameElements()
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }

            ChangeSceneAnimator.enabled = true;
            ChangeSceneAnimator.SetTrigger("ToBaseGame");

            if (GemBarController != null)
            {
                GemBarController.gameObject.SetActive(true);
            }

            // Restores the curved scrolling that the Cyclops intro switched to normal.
            jqScrollingReelSet.SetScrollingCurve();

            var exitState = ChangeSceneAnimator.GetBehaviour<GenericStateBehaviour>();

            if (exitState != null)
            {
                EventHandler<EventArgs> onExitEvent = null;
                onExitEvent = (object s, System.EventArgs e) =>
                {
                    exitState.OnExit -= onExitEvent;

                    if (IsNeedToUpdateGemCount())
                    {
                        UpdateGemCount();
                    }
                    else
                    {
                        if (UISlotMachine != null)
                        {
                            UISlotMachine.SetPlayerCanSpin(false);
                        }
                    }
                };

                exitState.OnExit += onExitEvent;
            }
        }
        #endregion

        /// <summary>
        /// Hydra has no case, since that bonus does not use free spins.
        /// </summary>
        protected override void DoFreeSpinLogic()
        {
            switch (CurrentBonusType)
            {
                case BonusType.Cyclops:
                    DoCyclopsFreeSpinLogic();
                    break;

                case BonusType.Skeleton:
                    DoSkeletonFreeSpinLogic();
                    break;
            }
        }

        /// <summary>
        /// For Hydra freeSpinBonus is left unchanged.
        /// </summary>
        protected override void SetFreeSpinBonusData()
        {
            switch (CurrentBonusType)
            {
                case BonusType.Cyclops:
                    SetCyclopsFreeSpinBonusData();
                    break;

                case BonusType.Skeleton:
                    base.SetFreeSpinBonusData();
                    break;
            }
        }

        /// <summary>
        /// At level 3 the first bonus record is parsed as level-3 Cyclops data and used as
        /// freeSpinBonus. The first nested bonus of each spin summary is also parsed, to drive the
        /// stomp and symbol swap. Other levels use the base parsing.
        /// </summary>
        void SetCyclopsFreeSpinBonusData()
        {
            if (CurrentLevel == LEVEL_3)
            {
                jqCyclopsLv3FreeSpinProperties = lastSpinResult.SpinResult.Bonus.BonusData.First().Properties.PopulateArtifact<JQCyclopsLv3FreeSpinProperties>();
                jqCyclopsLv3FreeSpinProperties.InitProperties();
                freeSpinBonus = jqCyclopsLv3FreeSpinProperties;

                jqCyclopsLv3BonusProperties = new List<JQCyclopsLv3BonusProperties>();
                for (int i = 0; i < jqCyclopsLv3FreeSpinProperties.SpinSummaries.Length; i++)
                {
                    jqCyclopsLv3BonusProperties.Add(
                        jqCyclopsLv3FreeSpinProperties.SpinSummaries[i].NestedBonuses.First().Properties.PopulateArtifact<JQCyclopsLv3BonusProperties>()
                        );
                }
            }
            else
            {
                base.SetFreeSpinBonusData();
            }
        }

        #region CyclopsFreeSpin
        /// <summary>
        /// Starts one precomputed Cyclops free spin. The counters advance after the stop positions
        /// and retrigger are read, so every later handler reads the summary at M_iFreeSpinsPlayed -
        /// 1. With 5 spins left and a retrigger of 3, the count goes to 8 and then 7.
        /// </summary>
        void DoCyclopsFreeSpinLogic()
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }

            // Clears coroutines and the win cycle left over from the previous spin before the
            // reels start.
            StopAllCoroutines();
            StopWinCycle();

            M_State = EState.eFreeSpin;
            M_bIsFreeSpin = true;

            SpinReels();

            SetupReelStopPositions(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels);

            long lRetrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].RetriggerAmount;
            if (lRetrigger > 0)
            {
                M_lFreeSpinCount += lRetrigger;
            }

            ++M_iFreeSpinsPlayed;
            --M_lFreeSpinCount;

            // Level-3 summaries flagged with a sub feature go through the stomp and symbol swap
            // before wins are shown; all others check wins directly.
            if (CurrentLevel == LEVEL_3 && (freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1] as JQCyclopsLv3FreeSpinSummary).SubFeatureTriggered)
            {
                this.reelPlayer.Reels.SpinComplete += OnCyclopsSubFeatureTriggered;
            }
            else
            {
                this.reelPlayer.Reels.SpinComplete += OnCyclopsCheckSpinResult;
            }

            //.... 2014/07/15 處裡  reel 都停止後 50ms後 執行
            Coroutine coroutine = StartCoroutine("FreeSpinStopDelay");
            Coroutine status_decide = StartCoroutine("ReelStopDelay");
        }

        /// <summary>
        /// Plays the attack animation before showing wins when this spin has line wins.
        /// </summary>
        void OnCyclopsCheckSpinResult(object sender, System.EventArgs e)
        {
            reelPlayer.Reels.SpinComplete -= OnCyclopsCheckSpinResult;
            if (HasLineWinsInTheCurrentFreeSpin())
            {
                PlayAttackOnCyclosBonus();
            }
            else
            {
                OnCyclopsReelSpinFinished(sender, e);
            }
        }

        /// <summary>
        /// Maps each match to a flattened index of reel times symbols-per-reel plus row, so with 3
        /// rows reel 2 row 1 gives 7. Dictionary.Add throws if two positions share an index, which
        /// cannot happen while every reel has the same number of symbols.
        /// </summary>
        IDictionary<int, string> FindSpecifySymbolIndexes(Reel[] reels, string specifySymbol)
        {
            var results = new Dictionary<int, string>();
            for (int i = 0; i < reels.Length; i++)
            {
                for (int j = 0; j < reels[i].Symbols.Length; j++)
                {
                    if (reels[i].Symbols[j].Symbol.Equals(specifySymbol))
                    {
                        var symbolIndex = i * reels[i].Symbols.Length + j;
                        results.Add(symbolIndex, specifySymbol);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// A level-3 sub feature plays the stomp first; OnPlayStompFinished then carries on.
        /// </summary>
        void OnCyclopsSubFeatureTriggered(object sender, System.EventArgs eventArgs)
        {
            reelPlayer.Reels.SpinComplete -= OnCyclopsSubFeatureTriggered;

            cyclopsAnimationController.OnPlayStompFinished += OnPlayStompFinished;
            cyclopsAnimationController.PlayStomp();
        }

        /// <summary>
        /// Finds every position of the substituted symbol in the nested bonus's reels for the spin
        /// just played and asks the reel player to swap those symbols.
        /// </summary>
        void OnPlayStompFinished(object sender, System.EventArgs e)
        {
            cyclopsAnimationController.OnPlayStompFinished -= OnPlayStompFinished;

            // Check current free spin result is triggered sub feature
            var currentFreeSpin = M_iFreeSpinsPlayed - 1;
            var freeSpinSummary = this.freeSpinBonus.SpinSummaries[currentFreeSpin] as JQCyclopsLv3FreeSpinSummary;
            var freeSpinBonusProperties = jqCyclopsLv3BonusProperties[currentFreeSpin];
            var targetReels = FindSpecifySymbolIndexes(freeSpinBonusProperties.SubstitutedReels, freeSpinBonusProperties.SubstitutedSymbol);
            jqReelPlayer.SymbolSwitchInBonus += OnCyclopsReplacedSymbolFinished;
            jqReelPlayer.OnReelSetSwitchSymbol(targetReels);
        }

        /// <summary>
        /// After the swap, continues the same way as OnCyclopsCheckSpinResult.
        /// </summary>
        void OnCyclopsReplacedSymbolFinished(object sender, System.EventArgs e)
        {
            jqReelPlayer.SymbolSwitchInBonus -= OnCyclopsReplacedSymbolFinished;

            if (HasLineWinsInTheCurrentFreeSpin())
            {
                PlayAttackOnCyclosBonus();
            }
            else
            {
                OnCyclopsReelSpinFinished(sender, e);
            }
        }

        void PlayAttackOnCyclosBonus()
        {
            cyclopsAnimationController.OnPlayAttackFinished += OnPlayAttackFinished;
            cyclopsAnimationController.PlayAttack();
        }

        void OnPlayAttackFinished(object sender, System.EventArgs e)
        {
            cyclopsAnimationController.OnPlayAttackFinished -= OnPlayAttackFinished;
            OnCyclopsReelSpinFinished(this, EventArgs.Empty);
        }

        /// <summary>
        /// Looks only at the summary of the spin just played.
        /// </summary>
        bool HasLineWinsInTheCurrentFreeSpin()
        {
            var freeSpinBonus = this.freeSpinBonus;
            return freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].LineWins != null && freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].LineWins.Length > 0;
        }

        /// <summary>
        /// Presents the result of the Cyclops spin just played. The counter shows remaining/total,
        /// so 7 left after 3 played reads "7/10". With a win or retrigger, the balance is rebuilt
        /// from the base balance, base-spin wins and all bonus wins so far. Otherwise it continues
        /// free spins or ends them.
        /// </summary>
        void OnCyclopsReelSpinFinished(object sender, System.EventArgs e)
        {
            reelPlayer.Reels.SpinComplete -= OnCyclopsReelSpinFinished;

            long lWin = 0;
            bool bIsReTrigger = false;

            M_State = EState.eFreeSpinWinPresentation;
            lWin = (long)freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
            bIsReTrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;

            if (UISlotMachine != null)
            {
                UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount.ToString() + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true, false);
            }

            if (lWin > 0 || bIsReTrigger)
            {
                reelPlayer.WinCycle.CycleComplete += OnCycleComplete;

                StartWinCycle(lWin, TotalBetMoney);
                Coroutine state = StartCoroutine(OnResultWin(0f, (long)lWin, false));
                if (M_bIsFreeSpin)
                {
                    if (bIsReTrigger)
                    {
                        dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify,
                            freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
                    }

                    var balance = BaseBalance + TotalScatterWins + TotalLineWins;
                    var accumulateWin = GetBonusAccumulateWin();
                    balance += accumulateWin;
                    MyInfo.Instance.Balance = balance;

                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetBounsCurrentWin(accumulateWin.ToString(), true);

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
            else
            {
				// Returns early while free spins continue; StopFreeSpins is reached only when
				// PlayFreeSpin declines.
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

				if (M_bIsFreeSpin == true)
				{
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }

					StopFreeSpins();
				}
				else
				{
					if(PlayAutoSpin())
					{
						
					}
					else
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

        /// <summary>
        /// Sums TotalWonThisRound over every spin played so far, so rounds of 10, 0 and 25 give 35.
        /// </summary>
        long GetBonusAccumulateWin()
        {
            long accumulateWin = 0;
            for (int i = 0; i < M_iFreeSpinsPlayed; i++)
            {
                accumulateWin += (long)freeSpinBonus.SpinSummaries[i].TotalWonThisRound;
            }

            return accumulateWin;
        }
        #endregion

		#region SkeletonFreeSpin
        /// <summary>
        /// Starts one Skeleton free spin like the Cyclops version. When the nested bonus of this
        /// spin has substituted reels, the reels stop on its StopReels instead of the summary
        /// reels.
        /// </summary>
        void DoSkeletonFreeSpinLogic()
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetIsBtnSpinEnable(false);
            }

            StopAllCoroutines();
            StopWinCycle();

            M_State = EState.eFreeSpin;
            M_bIsFreeSpin = true;

            SpinReels();

            var lv3bonusProperties = GetLv3NastedBonusProperties(M_iFreeSpinsPlayed);
            if (lv3bonusProperties != null && lv3bonusProperties.SubstitutedReels != null)
            {
                SetupReelStopPositions(lv3bonusProperties.StopReels);
            }
            else
            {
                SetupReelStopPositions(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].Reels);
            }

            long lRetrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed].RetriggerAmount;
            if (lRetrigger > 0)
            {
                M_lFreeSpinCount += lRetrigger;
            }

            ++M_iFreeSpinsPlayed;
            --M_lFreeSpinCount;

            reelPlayer.Reels.SpinComplete += OnSkeletonReelSpinFinished;

            //.... 2014/07/15 處裡  reel 都停止後 50ms後 執行
            Coroutine coroutine = StartCoroutine("FreeSpinStopDelay");
            Coroutine status_decide = StartCoroutine("ReelStopDelay");
        }

        /// <summary>
        /// Presents a Skeleton spin. Shield data is cleared, and the summary's line wins are
        /// replaced by the nested bonus paylines before any win display. A nested bonus with a
        /// select type opens the shield panel whether or not the spin won.
        /// </summary>
        void OnSkeletonReelSpinFinished(object sender, System.EventArgs e)
        {
            reelPlayer.Reels.SpinComplete -= OnSkeletonReelSpinFinished;

            long lWin = 0;
            bool bIsReTrigger = false;

            M_State = EState.eFreeSpinWinPresentation;
            lWin = (long)freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound;
            bIsReTrigger = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount > 0;

            if (UISlotMachine != null)
            {
                UISlotMachine.SetFreeSpinCounter(M_lFreeSpinCount.ToString() + "/" + (M_lFreeSpinCount + M_iFreeSpinsPlayed), true, false);
                UISlotMachine.SetIsBtnSpinEnable(false);
            }

            if (m_shieldsData == null)
                m_shieldsData = new SortedList<int, string>();
            m_shieldsData.Clear();
            var lv3bonusProperties = GetLv3NastedBonusProperties(M_iFreeSpinsPlayed - 1);
            if (lv3bonusProperties != null)
            {
                freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].LineWins = lv3bonusProperties.PaylineData;
            }

            if (lWin > 0 || bIsReTrigger)
            {
                if (bIsReTrigger)
                {
                    dialogMessage.ShowDialogMessage(E_DialogStatus.FreeSpinRetriggerNotify,
                        freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].RetriggerAmount.ToString());
                }
                if ( lv3bonusProperties != null && lv3bonusProperties.BonusSelectType != JQLv3NastedBonusProperties.E_Lv3BonusSelectType.eNone)
                    ShieldFeature(lv3bonusProperties);
                else
                    StartSkeletonsWin();
            }
            else
            {
                if (lv3bonusProperties != null && lv3bonusProperties.BonusSelectType != JQLv3NastedBonusProperties.E_Lv3BonusSelectType.eNone)
                    ShieldFeature(lv3bonusProperties);
                else
                {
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

				    // When free spins end with no win, the balance is set straight from the
				    // current response.
				    MyInfo.Instance.Balance = lastSpinResult.CurrentBalance;

				    if (M_bIsFreeSpin == true)
				    {
					    if (UISlotMachine != null)
					    {
					 	  UISlotMachine.SetIsBtnSpinEnable(false);
					    }

					    StopFreeSpins();
				    }
				    else
				    {
					    if (PlayAutoSpin())
					    {
    						
					    }
					    else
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

        //骷髖頭的盾.......20150629................begin
        JQLv3NastedBonusProperties GetLv3NastedBonusProperties(int idx)
        {
            // Parses the first nested bonus of spin idx fresh on each call, so the click handlers
            // each get their own copy; returns null when the spin has none.
            JQLv3NastedBonusProperties lv3bonusProperties = null;
            if (freeSpinBonus.SpinSummaries[idx].NestedBonuses != null && freeSpinBonus.SpinSummaries[idx].NestedBonuses.Length > 0)
            {
                lv3bonusProperties = freeSpinBonus.SpinSummaries[idx].NestedBonuses[0].Properties.PopulateArtifact<JQLv3NastedBonusProperties>();
                lv3bonusProperties.InitProperties();
            }

            return lv3bonusProperties;
        }

        /// <summary>
        /// Symbol selection stores the shield positions and drops BLANK scatter wins. Any other
        /// select type gives BLANK scatter wins their credit prize. Either way the panel is reset
        /// and shown, and its clicks arrive in OnSkeletonShieldClicked.
        /// </summary>
        void ShieldFeature(JQLv3NastedBonusProperties properties)
        {
            if(properties.BonusSelectType == JQLv3NastedBonusProperties.E_Lv3BonusSelectType.eSelectSymbol)
            {
                MakeSymbolSelectShieldData(properties);
                DeleteShieldWin();
            }
            else
            {
                SetScatterWinsPrize(properties);
            }
            objSkeletonShieldsSelectPanel.ReSet();
            objSkeletonShieldsSelectPanel.SetIsActive(true);
        }

        /// <summary>
        /// Removes every BLANK scatter win from the current summary; the array is replaced only
        /// when at least one was found.
        /// </summary>
        void DeleteShieldWin()
        {
            bool needFresh = false;
            List<ScatterWin> newScatterWins = new List<ScatterWin>();
            newScatterWins = freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins.ToList();

            for (int i = 0; i < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins.Length; i++)
            {
                if (freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins[i].Symbol.Equals("BLANK"))
                {
                    needFresh = true;

                    bool isThisSymbolRemoveSuccess = newScatterWins.Remove(freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins[i]);
                }
            }


            if (needFresh)
                freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins = newScatterWins.ToArray();
        }

        /// <summary>
        /// Each BLANK scatter win gets CreditPrizeWin times NumberOfPrizes, so 50 and 4 give 200.
        /// </summary>
        void SetScatterWinsPrize(JQLv3NastedBonusProperties properties)
        {
            for (int i = 0; i < freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins.Length; i++)
            {
                if (freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins[i].Symbol.Equals("BLANK"))
                {
                    freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].ScatterWins[i].Prize = properties.CreditPrizeWin * properties.NumberOfPrizes;
                }
            }
        }
      

        /// <summary>
        /// Records each position whose configured symbol is not "*" under the same flattened index
        /// as FindSpecifySymbolIndexes, all mapped to the substituted symbol. SortedList.Add throws
        /// on a repeated index.
        /// </summary>
        void MakeSymbolSelectShieldData(JQLv3NastedBonusProperties properties)
        {
            string substitutedSymbol = properties.SubstitutedSymbol;
            if (properties.SubstitutedConfig != null)
            {
                for (int i = 0; i < properties.SubstitutedConfig.Length; i++)
                {
                    for (int j = 0; j < properties.SubstitutedConfig[i].Symbols.Length; j++)
                    {
                        if (!properties.SubstitutedConfig[i].Symbols[j].Symbol.Equals("*"))
                        {
                            var symbolIndex = i * properties.SubstitutedConfig[i].Symbols.Length + j;
                            m_shieldsData.Add(symbolIndex, substitutedSymbol);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the clicked shield's symbol sprite or credit number, then calls
        /// StartShieldTrasition by name after 0.3 seconds.
        /// </summary>
        void OnSkeletonShieldClicked(GameObject obj) // Callback For Button
        {
            JQLv3NastedBonusProperties properties = GetLv3NastedBonusProperties(M_iFreeSpinsPlayed - 1);
            if (properties.BonusSelectType == JQLv3NastedBonusProperties.E_Lv3BonusSelectType.eSelectSymbol)
            {
                obj.GetComponent<UISprite>().spriteName = properties.SubstitutedSymbol;
            }
            else
            {
                objSkeletonShieldsSelectPanel.SetNumber(obj.name, properties.CreditPrizeWin);
            }
            Invoke("StartShieldTrasition", 0.3f);
        }

        /// <summary>
        /// Hides the panel. For symbol selection it animates each stored position, subscribing the
        /// completion handler only once, on the first shield. Other select types go straight to the
        /// post-switch step.
        /// </summary>
        void StartShieldTrasition()
        {
            objSkeletonShieldsSelectPanel.SetIsActive(false);

            JQLv3NastedBonusProperties properties = GetLv3NastedBonusProperties(M_iFreeSpinsPlayed - 1);
            if (properties.BonusSelectType == JQLv3NastedBonusProperties.E_Lv3BonusSelectType.eSelectSymbol)
            {
                for (int i = 0; i < m_shieldsData.Count; i++)
                {
                    if (i == 0)
                    {
                        jqReelPlayer.SymbolTransitionInBonus += this.OnTransitionSymbolsCallBack;
                    }
                    jqReelPlayer.OnSymbolTransitionAnimate(this.m_shieldsData.Keys[i], this.m_shieldsData.Values[i]);
                }
            }
            else
            {
                OnSwitchingSymbolsCallBack(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Runs once after the transition animation and then swaps the shield symbols on the reels.
        /// </summary>
        protected void OnTransitionSymbolsCallBack(object sender, System.EventArgs e)
        {
            this.jqReelPlayer.SymbolTransitionInBonus -= this.OnTransitionSymbolsCallBack;
            this.StartSwitchingSymbols();
        }

        private void StartSwitchingSymbols()
        {
            jqReelPlayer.SymbolSwitchInBonus += OnSwitchingSymbolsCallBack;
            jqReelPlayer.OnReelSetSwitchSymbol(this.m_shieldsData);
        }

        /// <summary>
        /// After the swap, a winning round plays the skeleton attack and wins; otherwise free spins
        /// continue or end as in OnSkeletonReelSpinFinished.
        /// </summary>
        private void OnSwitchingSymbolsCallBack(object sender, System.EventArgs e)
        {
            jqReelPlayer.SymbolSwitchInBonus -= OnSwitchingSymbolsCallBack;
            if (freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound > 0)
                StartSkeletonsWin();
            else
            {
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

                if (M_bIsFreeSpin == true)
                {
                    if (UISlotMachine != null)
                    {
                        UISlotMachine.SetIsBtnSpinEnable(false);
                    }

                    StopFreeSpins();
                }
                else
                {
                    if (PlayAutoSpin())
                    {

                    }
                    else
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

        private void StartSkeletonsWin()
        {
            jqReelPlayer.SkeletonAnimationInBonus += OnSkeletonsAttackCallBack;
            jqReelPlayer.OnSkeletonsAttack();
        }

        /// <summary>
        /// Shows the current round's win only after the attack animation finishes.
        /// </summary>
        private void OnSkeletonsAttackCallBack(object sender, System.EventArgs e)
        {
            jqReelPlayer.SkeletonAnimationInBonus -= OnSkeletonsAttackCallBack;

            ShowWinInSkeletons((long)freeSpinBonus.SpinSummaries[M_iFreeSpinsPlayed - 1].TotalWonThisRound);
        }
        
        /// <summary>
        /// Starts the win cycle and rebuilds the balance from the base balance, base-spin wins and
        /// all bonus wins so far. The spin button is re-enabled only while free spins remain.
        /// </summary>
        private void ShowWinInSkeletons(long nWin)
        {
            reelPlayer.WinCycle.CycleComplete += OnCycleComplete;

            StartWinCycle(nWin, TotalBetMoney);
            Coroutine state = StartCoroutine(OnResultWin(0f, (long)nWin, false));
            var balance = BaseBalance + TotalScatterWins + TotalLineWins;
            var accumulateWin = GetBonusAccumulateWin();
            balance += accumulateWin;
            MyInfo.Instance.Balance = balance;
            if (UISlotMachine != null)
            {
                UISlotMachine.SetBounsCurrentWin(accumulateWin.ToString(), true);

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
        //骷髖頭的盾.......20150629................end
        #endregion

        protected override void OnInit(object sender, InitEvent e)
        {
            // Restores the gem count, points and spin key from saved state when the game starts.
            base.OnInit(sender, e);
            if (e.response.CurrentState != null && e.response.CurrentState.PointsState != null)
            {
                SetupGemCountAndPointData(e.response.CurrentState.PointsState);
                SpinRequestKey = e.response.CurrentState.SpinRequestKey;
            }
        }

        /// <summary>
        /// With no point state the gem count becomes 0 and the gem bar is left untouched. Otherwise
        /// the points are copied, the gem count is taken from the first SHIELD entry (0 if there is
        /// none), and the bar is initialised to it.
        /// </summary>
        void SetupGemCountAndPointData(PointsContainer pointContainer)
        {
            if (pointContainer == null)
            {
                CurrentGemCount = 0;

                return;
            }

            pointDataContainer = new PointData[pointContainer.CurrentPoints.Length];
            System.Array.Copy(pointContainer.CurrentPoints, pointDataContainer, pointContainer.CurrentPoints.Length);


            var points = pointDataContainer.Where((x) => x.Symbol.Equals(JQSlotMachine.POINT_SHIELD));

            CurrentGemCount = 0;
            if (points.Count() > 0)
            {
                CurrentGemCount = points.First().Points;
            }

            GemBarController.InitiaiGemCount(CurrentGemCount);
        }

        /// <summary>
        /// Adds the saved key and points to the base request so the server can continue the point
        /// state.
        /// </summary>
        protected override SpinRequest CreateSpinRequest()
        {
            var spinRequest = base.CreateSpinRequest();

            spinRequest.Key = SpinRequestKey;
            spinRequest.Points = pointDataContainer;

            return spinRequest;
        }

        #region Stop
        /// <summary>
        /// Stops the reels on the symbols saved by the last SetupReelStopPositions call.
        /// </summary>
        protected override void OnStop()
        {
            jqReelPlayer.Stop(baseGameStopReelSymbols);
        }

        protected override void OnQuickStop()
        {
            jqReelPlayer.QuickStop(baseGameStopReelSymbols);
        }

        /// <summary>
        /// Extends the spin of one reel for anticipation; an index past the last reel is ignored.
        /// The end time is the reel's stop delay plus multiplier times AnticipationTimePerReel.
        /// With a delay of 1.0, multiplier 2 and 0.5 per reel, the end is 2.0, the start is 1.6 and
        /// the play time is 1.3.
        /// </summary>
        protected override void ApplyParticleAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier, string sAnticipateSound)
        {
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
            {
                return;
            }

            var r = reels.Reels[nReelIndex];
            float nEndTime = reels.StopDelays[nReelIndex] + (nMultiplier * AnticipationTimePerReel);

            var antHelper = r.AddBehaviour<JQAnticipationBehaviour>();
            antHelper.AnticipationPrefab = AnticipationPrefab;
            antHelper.PlayTime = AnticipationTimePerReel + 0.8f;
            antHelper.StartTime = nEndTime - AnticipationTimePerReel + 0.1f;
            antHelper.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            antHelper.NewStopDelay = nEndTime;
            antHelper.AnticipateSound = "AnticipationSound";
        }
        #endregion
    }
}
