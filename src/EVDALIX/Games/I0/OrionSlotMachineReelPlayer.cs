/*
 * Starts a batch of reel slides on an OrionScrollingReelSet and raises ReelsSlideComplete once,
 * after every reel in the batch has reported. A counter set to the batch size is decremented by
 * each completion the reel set forwards.
 */
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using System;
using System.Collections.Generic;

namespace EVDALIX.Games.I0
{
    public class OrionSlotMachineReelPlayer : SlotReelPlayer
    {
        public EventHandler<System.EventArgs> ReelsSlideComplete;
        int iSlideCounter = 0;

        public void OnReelSlide(List<ORION.OrionReelSlideProperties> reelSlideProperties)
        {
            // One completion is expected per entry, since the reel set forwards one event for each
            // reel it slides.
            iSlideCounter = reelSlideProperties.Count;
            OrionScrollingReelSet reels = (OrionScrollingReelSet)Reels;

            reels.OnReelSlideComplete += new EventHandler<EventArgs>(OnReelSlideCallBack);

            for (int i = 0; i < reelSlideProperties.Count; i++)
            {
                if (reelSlideProperties[i].eSlideType == ORION.E_SlideType.eUp)
                    reels.SlideReelUp(reelSlideProperties[i].iReelId, reelSlideProperties[i].iStartIdx, reelSlideProperties[i].iMoveCount);
                else if (reelSlideProperties[i].eSlideType == ORION.E_SlideType.eDown)
                    reels.SlideReelDown(reelSlideProperties[i].iReelId, reelSlideProperties[i].iStartIdx, reelSlideProperties[i].iMoveCount);
            }
        }

        public void OnReelSlideCallBack(object sender, EventArgs e)
        {
            iSlideCounter--;
            // Earlier completions only count down; the batch is finished when the counter reaches
            // zero.
            if (iSlideCounter > 0)
                return;
            OrionScrollingReelSet reels = (OrionScrollingReelSet)Reels;
            // A new delegate built from the same method on the same instance compares equal, so
            // this removes the subscription added in OnReelSlide.
            reels.OnReelSlideComplete -= new EventHandler<EventArgs>(OnReelSlideCallBack);

            EventHandler<EventArgs> handler = ReelsSlideComplete;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
