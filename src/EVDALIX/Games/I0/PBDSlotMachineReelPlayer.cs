/*
 * Sits between the slot machine and PBDScrollingReelSet for the shooting feature. It passes
 * symbols and the start call down, listens to the reel set's two events for a single firing each,
 * and re-raises them as its own events with itself as the sender.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels;
using Reel = Genesis.M4.BusinessLogic.Reel;

namespace EVDALIX.Games.I0
{
    public class PBDSlotMachineReelPlayer : SlotReelPlayer
    {
        /// <summary>
        /// Null when Reels is not a PBDScrollingReelSet, in which case SetSymbols does nothing.
        /// </summary>
        private PBDScrollingReelSet pbdReelSet{
            get{ return Reels != null ? Reels as PBDScrollingReelSet : null; }
        }

        /// <summary>
        /// Public delegate fields rather than events, so any holder can add, replace or invoke
        /// them.
        /// </summary>
        public EventHandler<EventArgs> OnShootingFeatureComplete;
        public EventHandler<EventArgs> OnBonusMoneyUpdate;

		public void SetSymbols(Reel[] newReels)
		{
			if(pbdReelSet != null)
				pbdReelSet.SetSymbols(newReels);
			
		}

        public void StartShootingFeature(List<KeyValuePair<int, int>> pinatas, int wildpos, List<float> pinataPrize)
        {
            pbdReelSet.OnBonusMoneyUpdate += OnBonusWinMoney;
            pbdReelSet.ShootingFeatureComplete += OnShootingComplete;
			pbdReelSet.StartShootingFeature(pinatas, wildpos, pinataPrize);
		}

		private void OnShootingComplete(object sender, EventArgs e)
		{
            // Unsubscribes before raising, so each StartShootingFeature call forwards a single
            // completion.
            pbdReelSet.ShootingFeatureComplete -= OnShootingComplete;
			var handler = OnShootingFeatureComplete;
            if (handler != null )
                handler(this, EventArgs.Empty);
		}

		private void OnBonusWinMoney(object sender, EventArgs e)
		{
			pbdReelSet.OnBonusMoneyUpdate -= OnBonusWinMoney;
			
			var handler = OnBonusMoneyUpdate;
			if (handler != null )
				handler(this, EventArgs.Empty);
		}
    }
}
