/*
 * Reel player that exposes the reel set and win cycle under their RDW types and forwards
 * anticipation flags and wild multipliers to them.
 */
using UnityEngine;
using Genesis.Presentation;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Behaviours;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.Reels.Behaviours.Flexible;
using System;

namespace EVDALIX.Games.I0
{
	public class RDWSlotMachineReelPlayer : SlotReelPlayer 
	{
        /// <summary>
        /// Uses as, so a reel set of another type yields null instead of throwing.
        /// </summary>
        public RDWScrollingReelSet rdwReels
        {
            get
            {
                return Reels == null? null : Reels as RDWScrollingReelSet;
            }
        }

        public RDWWincycleController rdwWinCycle
        {
            get
            {
                return WinCycle == null ? null : WinCycle as RDWWincycleController;
            }
        }

        //--------------------------------------------------------------------------
        protected override void OnReelConstruction(object sender, EventArgs e)
        {
            // Unsubscribing first means the blur behaviour is applied to the reels only once, on
            // the first construction.
            Reels.Constructed -= OnReelConstruction;
            Reels.ApplyReelBehaviour<FlexibleSymbolBlurBehaviour>();
        }
        //--------------------------------------------------------------------------
        public void SetAnticipationReelData(bool[] scatterSoundLogic, bool[] tremblingLogic)
        {
            this.rdwReels.SetReelSetResultData(scatterSoundLogic, tremblingLogic);
        }

		//--------------------------------------------------------------------------
		public void SetBonusWild(long[] WildMultiplers)
		{
			// A null array is ignored.
			if(WildMultiplers == null || WildMultiplers.Length < 0) return;
			this.rdwWinCycle.SetBounsWild(WildMultiplers);
		}
	}

}
