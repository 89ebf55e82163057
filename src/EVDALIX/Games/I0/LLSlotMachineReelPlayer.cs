/*
 * Adds two bonus-round symbol steps to the slot reel player, both started by callers. One plays a
 * transition clip over a hidden reel cell; the other swaps a cell's symbol on the reel set. Each
 * step attaches a one-shot completion handler and detaches it when done. It then raises its own
 * event, SymbolTransitionInBonus or SymbolSwitchInBonus, so the caller can chain the next step.
 * Both steps cast Reels to LLScrollingReelSet and need that type.
 */
using Genesis.Presentation;
using Genesis.Presentation.Reels;
using System;
using UnityEngine;


using Genesis.Presentation.ReelAimationSet;
using Genesis.Audio;


namespace EVDALIX.Games.I0
{
    [AddComponentMenu( "EVDALIX/SLOTS/I0/I002/Reel Player" )]
    public class LLSlotMachineReelPlayer : SlotReelPlayer
    {
        /// <summary>
        /// Must be assigned, since both transition methods dereference it without a null check
        /// before looking up the clip by key.
        /// </summary>
        [SerializeField]
        protected ReelAimationSetGenerator m_AimatinSet = null;

        public EventHandler<EventArgs> TransitionComplete = null;

        /// <summary>
        /// Raised exactly once per OnSymbolTransitionAnimate call: after the clip ends, or at once
        /// when the clip is missing.
        /// </summary>
        public EventHandler<EventArgs> SymbolTransitionInBonus = null;

        public EventHandler<EventArgs> SymbolSwitchInBonus = null;

        /// <summary>
        /// Hides the target symbol first so the transition clip plays over an empty cell. A missing
        /// clip finishes immediately, so the chain never stalls.
        /// </summary>
        public void OnSymbolTransitionAnimate(int symbolIdx , string newSymbolKey)
        {
            // The cast throws InvalidCastException if Reels is not an LLScrollingReelSet.
            var llScrollingReelSet = (LLScrollingReelSet)Reels;
            llScrollingReelSet.HideReelSymbol( symbolIdx );

            ReelAimation reelAimation = m_AimatinSet.GetReelAimationByKey( "TransitionToPic1" ) ;

            if(null  != reelAimation)
            {
                // Subscribed per call and removed when the clip finishes, so repeated transitions
                // don't stack handlers.
                reelAimation.OnAnimationComplete += OnSymbolTransitionAnimateFinished;
                reelAimation.Play( symbolIdx );
            }
            else
            {
                OnSymbolTransitionAnimateFinished( null , EventArgs.Empty );   
            }
            
        }

        /// <summary>
        /// Looks the clip up again by the same key to detach the handler. When called directly for
        /// a missing clip, sender is null and there is nothing to detach.
        /// </summary>
        protected void OnSymbolTransitionAnimateFinished(object sender , EventArgs e)
        {

            ReelAimation reelAimation = m_AimatinSet.GetReelAimationByKey( "TransitionToPic1" );

            if(null  != reelAimation)
            {
                reelAimation.OnAnimationComplete -= OnSymbolTransitionAnimateFinished;
            }

            // The delegate is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invoke.
            EventHandler<EventArgs> h = this.SymbolTransitionInBonus;
            if(null != h)
            {
                h(this, EventArgs.Empty);
            }

        }

        public void OnReelSetSwitchSymbol(int symbolIdx , string newSymbolKey)
        {
            var llScrollingReelSet = (LLScrollingReelSet)Reels;
            // The subscription must come before SwitchReelSymbol, because that method raises
            // completion synchronously.
            llScrollingReelSet.OnSwitchSymbolComplete += OnReelSetSwitchSymbolFinished;
            llScrollingReelSet.SwitchReelSymbol( symbolIdx , newSymbolKey );
        }

        /// <summary>
        /// Detaches itself first, so the next OnReelSetSwitchSymbol attaches a single fresh handler
        /// and completion is reported once.
        /// </summary>
        protected void OnReelSetSwitchSymbolFinished(object sender , EventArgs e)
        {
            var llScrollingReelSet = (LLScrollingReelSet)Reels;
            llScrollingReelSet.OnSwitchSymbolComplete -= OnReelSetSwitchSymbolFinished;

            EventHandler<EventArgs> h = this.SymbolSwitchInBonus;
            if(null != h)
            {
                h(this, EventArgs.Empty);
            }
        }
    }
}
