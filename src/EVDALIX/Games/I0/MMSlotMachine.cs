/*
 * Game-specific slot machine that wires reel anticipation, the UI skin and the bonus look changes.
 * Entering free spins subscribes to MMReelPlayer.TransitionComplete and starts the reel transition
 * while the win cycle switches to bonus. The matching OnReelPlayerTransition methods remove those
 * subscriptions. The base and free-spin ready hooks reskin the UI through MMSlotUI, and the base
 * hook also turns the win cycle's bonus state off.
 */
using System;
using UnityEngine;
using System.Linq;
using Genesis;
using Genesis.Audio;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/SlotMachine")]
    public class MMSlotMachine : SlotMachine
    {
        /// <summary>
        /// Audio trigger assigned to each anticipation behaviour as its AnticipateSound.
        /// </summary>
        private string mc_sAnticipateAudioTrigger = "Music.Anticipate";

        protected override string GameInitName
        {
            get { return "MIRROR_MAGIC_M4_V1"; }
        }

		public override void ShowPayTable()
		{
			// Resets the intro, when there is one, before the pay table is shown.
			if(null != Intro)
				Intro.Reset();
			
			base.ShowPayTable();
		}

        protected override void SpinReels()
        {
            ReelPlayer.PlaySpin();
        }

        protected override void ApplyParticleAnticipationHelper(ScrollingReelSet reels, int nReelIndex, int nMultiplier, string sAnticipateSound)
        {
            // Missing reels or an index past the last reel add no anticipation.
            if (null == reels || null == reels.Reels || reels.Reels.Count <= nReelIndex)
                return;

            Reel oReel = reels.Reels[nReelIndex];

            // For example, a stop delay of 1.0, multiplier 2 and 0.5 seconds per reel give a stop
            // at 2.0. The effect then starts at 2.0 - 0.5 + 0.1 = 1.6 and is given 0.8 seconds, to
            // 2.4.
            float fStopTime = reels.StopDelays[nReelIndex] + (nMultiplier * AnticipationTimePerReel);

            MMAnticipationBehaviour oAnticipationBehavior = oReel.AddBehaviour<MMAnticipationBehaviour>();
            oAnticipationBehavior.AnticipationPrefab = AnticipationPrefab;
            oAnticipationBehavior.AnticipateSound = sAnticipateSound;
            oAnticipationBehavior.PlayTime = AnticipationTimePerReel + 0.3f;
            oAnticipationBehavior.StartTime = fStopTime - AnticipationTimePerReel + 0.1f;
            // The reel spins at AnticipationSpeed times its own spin speed and stops at the later
            // time.
            oAnticipationBehavior.NewScrollSpeed = AnticipationSpeed * reels.SpinSpeeds[nReelIndex];
            oAnticipationBehavior.NewStopDelay = fStopTime;
            // This last assignment is the sound the behaviour ends up with, in place of
            // sAnticipateSound set above.
            oAnticipationBehavior.AnticipateSound = mc_sAnticipateAudioTrigger;

        }

        protected override void MakeFreeSpinReady()
        {
            base.MakeFreeSpinReady();
            (UISlotMachine as MMSlotUI).SetUIPreference(true);

        }

        protected override void MakeBaseGameReady()
        {
            base.MakeBaseGameReady();
            (UISlotMachine as MMSlotUI).SetUIPreference(false);

			MMWincycleController oWinCycle = reelPlayer.WinCycle as MMWincycleController;
			oWinCycle.ToggleBonus(false);
        }

		protected override void StringFreeSpinReel()
		{
			MMReelPlayer oMMReelPlayer = reelPlayer as MMReelPlayer;
			// Subscribing before starting the transition means the reel set's completion reaches
			// OnTransitionToBonus.
			oMMReelPlayer.TransitionComplete += new System.EventHandler<System.EventArgs>(OnTransitionToBonus);
			oMMReelPlayer.TransitionToBonus();

			MMWincycleController oWinCycle = reelPlayer.WinCycle as MMWincycleController;
			oWinCycle.ToggleBonus(true);
		}

		protected override void OnReelPlayerTransitionToBonus()
		{
			MMReelPlayer oMMReelPlayer = reelPlayer as MMReelPlayer;
			// Removes the handler added in StringFreeSpinReel so a later transition does not call
			// it again.
			oMMReelPlayer.TransitionComplete -= new System.EventHandler<System.EventArgs>(OnTransitionToBonus);
		}

		protected override void StopingFreeReelPlayer()
		{
			MMReelPlayer oMMReelPlayer = reelPlayer as MMReelPlayer;
			// Same pattern for leaving bonus: subscribe first, then switch the reels back.
			oMMReelPlayer.TransitionComplete += new System.EventHandler<System.EventArgs>(OnTransitionFromBonus);
			oMMReelPlayer.TransitionFromBonus();
		}

		protected override void OnReelPlayerTransitionFromBonus()
		{
			MMReelPlayer oMMReelPlayer = reelPlayer as MMReelPlayer;
			oMMReelPlayer.TransitionComplete -= new System.EventHandler<System.EventArgs>(OnTransitionFromBonus);
		}

        protected override void OnReelSpinFinished(object sender, ReelSetSpinCompleteEvent e)
        {
            base.OnReelSpinFinished(sender, e);
        }
    }
}
