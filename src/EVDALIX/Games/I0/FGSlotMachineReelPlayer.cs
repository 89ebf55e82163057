/*
 * Adds depth changes and anticipation hand-off to the reel player, and relays the split animation
 * between the slot machine and the win-cycle controller. OnReelSymbolsSplitting subscribes to the
 * controller's completion event and passes the split data on. OnReelSymbolsSplitingCompleted then
 * detaches that handler and raises EvReelSetSymbolsSplitingComplete to the listener.
 */
using UnityEngine;
using System.Collections.Generic;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Wincycle;
using System;

namespace EVDALIX.Games.I0
{
    public class FGSlotMachineReelPlayer : SlotReelPlayer
    {
        public System.EventHandler<System.EventArgs> EvReelSetSymbolsSplitingComplete;

        public override void PlaySpin()
        {
            base.PlaySpin();
            // Only z changes, to -4, after the base spin starts; x and y keep their values.
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -4);
        }

        public void OnSpinResult()
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -5);
        }

        public void SetAnticipationReelData(bool[] scatterSoundLogic, bool[] tremblingLogic)
        {   
            // The reel set must be an FGScrollingReelSet; the flags pass through in
            // scatter-then-trembling order.
            Genesis.Presentation.Reels.FGScrollingReelSet scrollingReelSet  = (Genesis.Presentation.Reels.FGScrollingReelSet)Reels;
            scrollingReelSet.SetReelSetResultData(scatterSoundLogic, tremblingLogic);
        }

        public void OnReelSymbolsSplitting(List<FGSplitingSymbolsData> splitingSymbolsData)
        {   
            Genesis.Presentation.Wincycle.FGWincycleController fgWincycleController = (Genesis.Presentation.Wincycle.FGWincycleController)winCycle;
            // The handler is attached before the split starts, so a completion raised during the
            // call is not missed.
            fgWincycleController.EvWincycleSymbolsSplitingComplete += new System.EventHandler<System.EventArgs>(OnReelSymbolsSplitingCompleted);

            fgWincycleController.OnReelsSymbolsSpliting(splitingSymbolsData.ToArray());
        }

        public void OnReelSymbolsSplitingCompleted(System.Object sender, System.EventArgs e)
        {
            Genesis.Presentation.Wincycle.FGWincycleController fgWincycleController = (Genesis.Presentation.Wincycle.FGWincycleController)winCycle;
            fgWincycleController.EvWincycleSymbolsSplitingComplete -= new System.EventHandler<System.EventArgs>(OnReelSymbolsSplitingCompleted);

            // With no subscriber the completion is dropped without raising.
            if (EvReelSetSymbolsSplitingComplete != null)  
            {
                EvReelSetSymbolsSplitingComplete(this, System.EventArgs.Empty);
            }
        }
    }
}
