/*
 * Runs a pick-style bonus feature on top of the base slot machine. OnSpinComplete stores the spin
 * response, turns its reel positions into stop positions and flattens any bonus data into a chain
 * of TOLFreeSpinProperties. StartFreeSpins shows a notify dialog, and that dialog's transition
 * callback calls MakeFreeSpinReady, which starts the bonus music and advances the feature
 * animator. Each OnFeatureClicked call reveals the next prize of the current level, moves to the
 * nested level when the prize is zero, and after the last level schedules StopFreeSpins, which
 * sets the balance from the response. Background-switch and feature-begin events let the pick
 * buttons gate their clicks.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;
using EVDALIX;
using EVDALIX.Games.I019;
using EVDALIX.DataPool;
using Genesis;
using Genesis.M4;
using Genesis.Audio;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels.Behaviours;
using System;
using Genesis.M4.Web.Client;
using Genesis.M4.Events;
using EVDALIX.Games.I0;

namespace EVDALIX.Games.I019
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I019/SlotMachine")]
    public class TOLSlotMachine : SlotMachine
    {
        [SerializeField]
        private Animator featureAnim = null;
        /// <summary>
        /// Seconds between revealing the final Collect pick and calling StopFreeSpins.
        /// </summary>
        [SerializeField]
        private float stopFeatureDelay = 0.7f;
        /// <summary>
        /// Seconds between a level change and firing the animator's ToNextStage trigger.
        /// </summary>
        [SerializeField]
        private float featureNextStageDelay = 0.5f;

        /// <summary>
        /// Current bonus level; OnFeatureClicked replaces it with its NestedBonuses on each
        /// zero-prize pick, so it becomes null after the last level.
        /// </summary>
        private TOLFreeSpinProperties featureProperties;
        /// <summary>
        /// Index into the current level's PlayedBonusElements; it advances on each prize pick and
        /// returns to 0 when the level changes.
        /// </summary>
        private int featureIt;
        /// <summary>
        /// Reset to 0 at each spin completion; TOLScrollingReel.UpdateScatterCount adds each reel's
        /// scatter count to it.
        /// </summary>
        private int scatterCount;

        public int ScatterCount
        {
            get { return scatterCount; }
            set { scatterCount = value; }
        }

        /// <summary>
        /// Raised by the OnBackgroundSwitchFinished state behaviour whenever its animator state is
        /// entered.
        /// </summary>
        public EventHandler<EventArgs> OnBackgroundSwitchFinished;
        /// <summary>
        /// Raised in OnFeatureClicked when a level ends, before the delayed SetNextStage call.
        /// </summary>
        public EventHandler<EventArgs> OnBackgroundSwitchBegin;

        /// <summary>
        /// Raised at the end of MakeFreeSpinReady, once the music and first stage have been
        /// started.
        /// </summary>
        public EventHandler<EventArgs> OnFeatureBegin;

        public static TOLSlotMachine TOLInstance
        {
            get
            { 
                // A null base instance gives null, but an instance of another machine type makes
                // this cast throw InvalidCastException.
                return (TOLSlotMachine)ms_oInstance;
            }
        }

        protected override string GameInitName 
        {
            get
            {
                return "TOL_M4_V2_RECORDER";
            }
        }

        protected TOLSlotMachineReelPlayer spwReelPlayer
        {
            get { return reelPlayer != null ? reelPlayer as TOLSlotMachineReelPlayer : null; }
        }


        protected override void StringFreeSpinReel()
        {
            base.StringFreeSpinReel();
            // Runs after the base setup so that the spin button stays disabled while the free-spin
            // reel runs.
            UISlotMachine.SetIsBtnSpinEnable(false);
        }

        protected override void MakeFreeSpinReady()
        {
            if (dialogMessage != null)
            {
                // Unsubscribes itself, which keeps a later dialog transition from running the
                // feature setup a second time.
                dialogMessage.OnSencetransitionCallback -= MakeFreeSpinReady;
            }
            reelPlayer.WinCycle.StopWinCycle();
            PlayResultWinTicker("RESULT.Win.Ticker", 0, true);
            TOLAudioManager audioManager = AudioManager.Get() as TOLAudioManager;
            // Needs the active audio manager to be a TOLAudioManager, because the as-cast gives
            // null for any other type.
            audioManager.PlayBonusBGM();

            SetNextStage();
            
            // Copies the delegate to a local before the null check, so a handler removed in
            // between cannot cause a null call.
            EventHandler<EventArgs> begin = OnFeatureBegin;
            if (begin != null)
                begin(this, new EventArgs());
        }

        protected override void StartFreeSpins()
        {
            // Sets the flag before the dialog opens, so OnSpinComplete and IsEnablePlayerStandUp
            // already see free-spin mode.
            M_bIsFreeSpin = true;
            if (dialogMessage != null)
            {
                // The button click starts the spins, and the scene transition calls
                // MakeFreeSpinReady.
                dialogMessage.OnBtnClecked += StartingFreeSpins;
                dialogMessage.OnSencetransitionCallback += MakeFreeSpinReady;
                dialogMessage.ShowDialogMessage(E_DialogStatus.GetFreeSpinNotify, null);
            }
        }

        private void SetNextStage()
        {
            featureAnim.SetTrigger("ToNextStage");
        }

        protected override void SetFreeSpinBonusData()
        {

            // Only the first bonus entry is read, and each nested level adds only its own first
            // entry. For example, bonus A nesting B, which nests C, gives A.NestedBonuses = B and
            // B.NestedBonuses = C, and the loop stops at the first bonus that has no nested list.
            BonusData tolBonusData = lastSpinResult.SpinResult.Bonus.BonusData[0];
            featureProperties = tolBonusData.Properties.PopulateArtifact<TOLFreeSpinProperties>();

            TOLFreeSpinProperties nestedProperties = featureProperties;
            while (tolBonusData.NestedBonuses != null)
            {
                tolBonusData = tolBonusData.NestedBonuses[0];
                nestedProperties.NestedBonuses = tolBonusData.Properties.PopulateArtifact<TOLFreeSpinProperties>();
                nestedProperties = nestedProperties.NestedBonuses;
            }
        }

        protected override void OnSpinComplete(object sender, SpinResponseEvent e)
        {
            if (UISlotMachine != null)
            {
                UISlotMachine.SetPlayerStop();
            }

            // Detaches from spinCompleted, so this handler runs once for each subscription.
            EvsaVoClient.Instance.spinCompleted -= OnSpinComplete;

            lastSpinResult = null;
            lastSpinResult = e.response;
            // convert the reel positions from the response to stop positions
            for (int i = 0; i < lastSpinResult.SpinResult.Reels.Length; ++i)
            {
                Genesis.M4.BusinessLogic.Reel r = lastSpinResult.SpinResult.Reels[i];
                // Subtracts 1 from the first symbol's reel position to get a stop index; position
                // 5 gives stop 4.
                reelStopPositions[i] = r.Symbols[0].ReelPosition - 1;
            }

            // Bonus data is parsed only when it holds a non-empty list, which protects the [0]
            // access in SetFreeSpinBonusData.
            if (lastSpinResult.SpinResult.Bonus != null && lastSpinResult.SpinResult.Bonus.BonusData != null && lastSpinResult.SpinResult.Bonus.BonusData.Length > 0)
            {
                SetFreeSpinBonusData();
            }

            M_State = M_bIsFreeSpin ? EState.eFreeSpin : EState.eSpin;
            SetReelSpinCompleteEvent();
            // When bIsWaitResultTimeout is set, all reels are stopped right away instead of
            // waiting for their normal stop.
            if (bIsWaitResultTimeout)
                StopAllReels();

            // Cleared on every response so that per-reel scatter counts start again from 0.
            ScatterCount = 0;
        }

        /// <summary>
        /// Handles one pick on a bonus button. A nonzero prize at featureIt is shown, added to the
        /// local balance, and featureIt moves on. A zero prize ends the level: the label shows NEXT
        /// when a nested level exists, or Collect with StopFreeSpins scheduled when it does not.
        /// featureIt is then reset, the chain advances, OnBackgroundSwitchBegin fires and the next
        /// stage is triggered after a delay. Example: prizes [100, 0] with a nested level show 100
        /// and then NEXT.
        /// </summary>
        public void OnFeatureClicked(GameObject button)
        {
            UILabel label = button.GetComponentInChildren<UILabel>(true);
            // Relies on each level's element list ending in a zero-prize entry, because featureIt
            // is reset only on such an entry.
            if (featureProperties.PlayedBonusElements[featureIt].Prize != 0)
            {
                label.text = featureProperties.PlayedBonusElements[featureIt].Prize.ToString("N0");
                // The balance is raised locally on each pick, and StopFreeSpins later overwrites
                // it with the response's CurrentBalance.
                Singleton<MyInfo>.Instance.Balance += featureProperties.PlayedBonusElements[featureIt].Prize;
                featureIt += 1;
            }
            else
            {
                if (featureProperties.NestedBonuses != null)
                    label.text = "NEXT";
                else
                {
                    label.text = "Collect";
                    // Invoke finds the method by its name string, so renaming StopFreeSpins or
                    // SetNextStage stops these delayed calls from running.
                    Invoke("StopFreeSpins", stopFeatureDelay); //spin ending
                }
                featureIt = 0;
                // Becomes null after the last level.
                featureProperties = featureProperties.NestedBonuses;

                EventHandler<EventArgs> switchingBackground = OnBackgroundSwitchBegin;
                if(switchingBackground != null)
                    switchingBackground(this, new EventArgs());

                Invoke("SetNextStage", featureNextStageDelay);
            }
            button.GetComponent<Animator>().SetTrigger("Clicked");
        }

        protected override void StopFreeSpins()
        {
            base.StopFreeSpins();
            TOLAudioManager audioManager = AudioManager.Get() as TOLAudioManager;
            audioManager.StopBonusBGM();
            // Sets the balance to the server value from the stored spin result, replacing the
            // per-pick sums.
            Singleton<MyInfo>.Instance.Balance = lastSpinResult.CurrentBalance;
        }

        protected override void SkipWinCycle()
        {
            // Win presentation can be skipped only when the spin had no bonus; in every other case
            // this call does nothing.
            if (M_State == EState.eWinPresentation)
            {
                if (lastSpinResult.SpinResult.Bonus == null)
                {
                    reelPlayer.WinCycle.CycleComplete -= OnCycleComplete;
                    StopWinCycle();
                    M_State = EState.eBet;
                }
            }
        }

        /// <summary>
        /// Apply the anticipation to the reel set.
        /// Reels nReelIndex and beyond can have anticipation.
        /// The anticipation prefab is played a time of
        /// AnticipationTimePerReel * nMultiplier.
        /// </summary>
        protected override void ApplyParticleAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier,
            string sAnticipateSound)
        {
            // Returns with a warning when no reel exists at nReelIndex.
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > INVALID Anticipation");
                return;
            }
            Genesis.Presentation.Reels.Reel oReel = reels.Reels[nReelIndex];
            // Example: a stop delay of 1.0, nMultiplier 2 and AnticipationTimePerReel 0.5 give
            // fDelay 2.0, StartTime 1.6 and PlayTime 0.8.
            float fDelay = reels.StopDelays[nReelIndex] + nMultiplier * AnticipationTimePerReel;
            var ag = oReel.AddBehaviour<TOLAnticipationBehaviour>();
            ag.AnticipationPrefab = AnticipationPrefab;
            ag.AnticipateSound = sAnticipateSound;
            ag.PlayTime = AnticipationTimePerReel + 0.3f;
            ag.StartTime = fDelay - AnticipationTimePerReel + 0.1f;
            ag.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            ag.NewStopDelay = fDelay;
            ag.AnticipateSound = "Reels.Anticipation";
        }

        public override bool IsEnablePlayerStandUp(long GSN)
        {
            if (!base.IsEnablePlayerStandUp(GSN))
            {
                return false;
            }
            // Standing up is also refused during free spins or free-spin idle, even when the base
            // allows it.
            if (M_bIsFreeSpin || M_State == EState.eFreeSpinIdle)
            {
                return false;
            }
            return true;
        }
    }
}
