/*
 * Links the slot machine to the custom reel set for bonus look changes. TransitionToBonus and
 * TransitionFromBonus subscribe onReelsTransition to the reel set's TransitionComplete and then
 * toggle the set. When the reel set reports completion, the handler unsubscribes and raises this
 * player's own TransitionComplete.
 */
using System;
using UnityEngine;
using Genesis;
using Genesis.Audio;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Behaviours.Flexible;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/Reel Player")]
    public class MMReelPlayer : SlotReelPlayer
    {

		public System.EventHandler<System.EventArgs> TransitionComplete;

        public void TransitionToBonus()
        {
			MMScrollingReelSet oReels = Reels as MMScrollingReelSet;

			// If the reels are not an MMScrollingReelSet, nothing is toggled and
			// TransitionComplete is never raised, so a waiting subscriber gets no callback.
			if (null == oReels)
				return;

			oReels.TransitionComplete += new System.EventHandler<System.EventArgs>(onReelsTransition);
			oReels.ToggleBonus(true);
        }

        public void TransitionFromBonus()
        {
			MMScrollingReelSet oReels = Reels as MMScrollingReelSet;

			if (null == oReels)
				return;

			oReels.TransitionComplete += new System.EventHandler<System.EventArgs>(onReelsTransition);
			oReels.ToggleBonus(false);
        }

		protected void onReelsTransition(object sender, System.EventArgs e)
		{
			MMScrollingReelSet oReels = sender as MMScrollingReelSet;

			if (null == oReels)
				return;

			// A new delegate instance still removes the one added earlier, because delegates
			// compare equal by target and method, so later transitions do not forward through a
			// stale subscription.
			oReels.TransitionComplete -= new System.EventHandler<System.EventArgs>(onReelsTransition);

			System.EventHandler<System.EventArgs> oHandler = TransitionComplete;
			if (null != oHandler)
				oHandler(this, System.EventArgs.Empty);
		}

		protected override void OnReelConstruction(object sender, System.EventArgs e)
		{
			// Unsubscribes first so the blur behaviour is applied once even if Constructed is
			// raised again.
			Reels.Constructed -= new System.EventHandler<Genesis.Presentation.Reels.Events.ReelSetConstructedEvent>(OnReelConstruction);

			// attach blur behaviors
			var fBlurBehaviors = Reels.ApplyReelBehaviour<FlexibleSymbolBlurBehaviour>();

		}
    }
}
