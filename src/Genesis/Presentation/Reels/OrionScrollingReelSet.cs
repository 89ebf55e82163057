/*
 * Builds its reels as OrionScrollingReel components and starts single-reel slides on request. It
 * re-raises each reel's completion as one OnReelSlideComplete, which OrionSlotMachineReelPlayer
 * counts.
 */
using System;

namespace Genesis.Presentation.Reels
{
    public class OrionScrollingReelSet : ScrollingReelSet
    {
        public EventHandler<EventArgs> OnReelSlideComplete;
        protected override ScrollingReel AddReelComponent(UnityEngine.GameObject rootObj)
        {
            ScrollingReel reel = rootObj.AddComponent<OrionScrollingReel>();
            return reel;
        }

        public void SlideReelUp(int iReelIdx, int startIdx, int iMoveCounter)
        {
            // The cast requires that iReelIdx points to a reel created by AddReelComponent.
            OrionScrollingReel reel = (OrionScrollingReel)Reels[iReelIdx];
            // The handler is subscribed per slide and removed in OnReelSlideFinishedCallback, so
            // each slide reports once.
            reel.OnReelSlideComplete += new EventHandler<EventArgs>(OnReelSlideFinishedCallback);
            reel.SlideUp(startIdx, iMoveCounter);
        }

        public void SlideReelDown(int iReelIdx, int startIdx, int iMoveCounter)
        {
            OrionScrollingReel reel = (OrionScrollingReel)Reels[iReelIdx];
            reel.OnReelSlideComplete += new EventHandler<EventArgs>(OnReelSlideFinishedCallback);
            reel.SlideDown(startIdx, iMoveCounter);
        }

        void OnReelSlideFinishedCallback(object sender, EventArgs e)
        {
            // The sender is the reel that raised the event, and it must be an OrionScrollingReel.
            // The forwarded event uses the set as its sender.
            OrionScrollingReel reel = (OrionScrollingReel)sender;
            reel.OnReelSlideComplete -= OnReelSlideFinishedCallback;
            EventHandler<EventArgs> handler = OnReelSlideComplete;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
