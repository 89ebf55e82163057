/*
 * Drives the reels for a game's bonus features. Stops go straight to the JQScrollingReelSet.
 * Switch and shield-transition animations play on given slot indexes, and the reel texture moves
 * between feature positions by re-pointing one TweenTransform. Completion of a symbol switch, a
 * shield transition or a skeleton attack is reported through SymbolSwitchInBonus,
 * SymbolTransitionInBonus and SkeletonAnimationInBonus. Each completion handler is subscribed when
 * its step starts and removed when it fires, so one run raises one event.
 */
using UnityEngine;
using Genesis.Presentation.ReelAimationSet;
using System.Collections.Generic;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/Reel Player")]
    public class JQSlotMachineReelPlayer : SlotReelPlayer
    {
        #region Serialized variables

        // Reel set animations
        [SerializeField] private ReelAimationSetGenerator m_AimatinSet;

        [SerializeField]
        private Camera m_PresentationCamera;
        [SerializeField]
        private UITexture m_PresentationTexture;

        [SerializeField]
        private TweenTransform m_ReelTextureTween;
        [SerializeField]
        private Transform CyclopsTweenStart;
        [SerializeField]
        private Transform CyclopsTweenEnd;

        [SerializeField]
        public SkeletonsFeatureAnimationController objSkeletonAnimation;

        [SerializeField]
        private Transform SkeletonsTweenStart;
        [SerializeField]
        private Transform SkeletonsTweenEnd;
        #endregion

        #region Public variables

        public System.EventHandler<System.EventArgs> TransitionComplete;
        public System.EventHandler<System.EventArgs> SymbolTransitionInBonus;
        public System.EventHandler<System.EventArgs> SymbolSwitchInBonus;
        public System.EventHandler<System.EventArgs> SkeletonAnimationInBonus;

        #endregion

        #region Private variables

        private StoreTransform originReelTextureTransform;

        /// <summary>
        /// Seconds the switch animation plays before the reel set actually swaps the symbols.
        /// </summary>
        [SerializeField] private float CloseSwtichSymbolDelayTime = 1.0f;

        #endregion

        /// <summary>
        /// The as cast yields null when Reels is another type, so callers of this property then
        /// fail with a null reference.
        /// </summary>
        private JQScrollingReelSet jqReelSet { get { return Reels as JQScrollingReelSet; } }

        public void Stop (System.Collections.Generic.IList<System.Collections.Generic.IList<string>> reelSymbols)
        {
            jqReelSet.Stop(reelSymbols);
        }

        public void QuickStop(System.Collections.Generic.IList<System.Collections.Generic.IList<string>> reelSymbols)
        {
            jqReelSet.QuickStop(reelSymbols);
        }

        /// <summary>
        /// The dictionary maps slot indexes to new symbol keys and is handed on unchanged after the
        /// wait.
        /// </summary>
        System.Collections.IEnumerator StartSwitchReelSymbolInFewSeconds(float seconds, IDictionary<int, string> replacedSymbolIndexes)
        {
            yield return new WaitForSeconds(seconds);
            jqReelSet.SwitchReelSymbol(replacedSymbolIndexes);
        }

        /// <summary>
        /// Plays the switch animation on each replaced slot, then switches the symbols once it has
        /// played for CloseSwtichSymbolDelayTime; SymbolSwitchInBonus follows.
        /// </summary>
        public void OnReelSetSwitchSymbol(IDictionary<int, string> replacedSymbolIndexes)
        {
            // Subscribed before the swap is scheduled, so the reel set's completion event is not
            // missed; the finished handler removes it again.
            jqReelSet.OnSwitchSymbolComplete += OnReelSetSwitchSymbolFinished;

            // If no SwitchSymbol animation exists, the symbols are still swapped after the delay.
            Genesis.Presentation.ReelAimationSet.ReelAimation tmpAnimation = m_AimatinSet.GetReelAimationByKey("SwitchSymbol");
            if (tmpAnimation != null)
            {
                foreach (int symbolIdx in replacedSymbolIndexes.Keys)
                {
                    tmpAnimation.Play(symbolIdx);
                }
            }

            StartCoroutine(StartSwitchReelSymbolInFewSeconds(CloseSwtichSymbolDelayTime, replacedSymbolIndexes));
        }

        // All symbol switch animation is complete.
        protected void OnReelSetSwitchSymbolFinished(object sender, System.EventArgs e)
        {
            // This local shadows the jqReelSet property and uses a hard cast, which throws if
            // Reels has another type.
            var jqReelSet = (JQScrollingReelSet)Reels;

            //Close events
            jqReelSet.OnSwitchSymbolComplete -= OnReelSetSwitchSymbolFinished;

            Genesis.Presentation.ReelAimationSet.ReelAimation tmpAniamtion = m_AimatinSet.GetReelAimationByKey("SwitchSymbol");
            if (tmpAniamtion != null)
            {
                // Hides the switch animation on every slot, not just the ones that were replaced.
                tmpAniamtion.HideAll();
            }
            
            // Send out events
            var handler = SymbolSwitchInBonus;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        private void StartReelTextureTween()
        {
            // Enabling the tween component is what makes it start moving the texture between its
            // from and to transforms.
            m_ReelTextureTween.enabled = true;
        }
        
        public void OnCyclopsFeatureSetUp()
        {
            // The player is moved to the origin before each tween, so the tween's transforms are
            // applied from a known position.
            transform.position = Vector3.zero;
            m_ReelTextureTween.from = CyclopsTweenStart;
            m_ReelTextureTween.to = CyclopsTweenEnd;
            m_ReelTextureTween.Reset();

            StartReelTextureTween();
        }

        public void EndCyclopsFeature()
        {
            transform.position = Vector3.zero;
            // From and to are the reverse of OnCyclopsFeatureSetUp, so the texture moves back to
            // the Cyclops start.
            m_ReelTextureTween.from = CyclopsTweenEnd;
            m_ReelTextureTween.to = CyclopsTweenStart;

            StartReelTextureTween();
        }

        /// <summary>
        /// Turns on the presentation camera and texture, starts the skeleton feature, tweens the
        /// texture to the skeleton end position and puts the reels into normal scrolling.
        /// EndSkeletonsFeature reverses the tween and puts back curved scrolling.
        /// </summary>
        public void OnSkeletonsFeatureSetUp()
        {
            if(m_PresentationCamera != null)
            {
                m_PresentationCamera.enabled = true;
            }

            if(m_PresentationTexture != null)
            {
                m_PresentationTexture.enabled = true;
            }

            objSkeletonAnimation.StartFeature();

            transform.position = Vector3.zero;
            m_ReelTextureTween.from = SkeletonsTweenStart;
            m_ReelTextureTween.to = SkeletonsTweenEnd;

            StartReelTextureTween();

            jqReelSet.SetScrollingNormal();
        }

        public void EndSkeletonsFeature()
        {
            objSkeletonAnimation.EndFeature();

            transform.position = Vector3.zero;
            m_ReelTextureTween.from = SkeletonsTweenEnd;
            m_ReelTextureTween.to = SkeletonsTweenStart;

            StartReelTextureTween();

            jqReelSet.SetScrollingCurve();
        }

        public void OnSymbolTransitionAnimate(int symbolIdx, string newSymbolKey)
        {
            var jqReelSet = (JQScrollingReelSet)Reels;
            // The symbol is hidden first so only the transition animation shows in that slot.
            jqReelSet.HideReelSymbol(symbolIdx);

            Genesis.Presentation.ReelAimationSet.ReelAimation tmpAnimation = m_AimatinSet.GetReelAimationByKey("ShieldTransition");
            if (tmpAnimation != null)
            {
                // Invoke looks the method up by its name string, so renaming
                // OnSymbolTransitionAnimateFinished silently stops this call. The event fires 0.2
                // seconds after the animation starts, whatever the clip's length.
                Invoke("OnSymbolTransitionAnimateFinished", 0.2f);
                tmpAnimation.Play(symbolIdx);
            }
            else
            {
                // Without the animation, the event is raised at once, so the caller still gets its
                // completion.
                OnSymbolTransitionAnimateFinished();
            }
        }

        protected void OnSymbolTransitionAnimateFinished()
        {
            var tmpAnimation = m_AimatinSet.GetReelAimationByKey("ShieldTransition");
            
            var handler = SymbolTransitionInBonus;
            if (handler != null)
            { 
                handler(this, System.EventArgs.Empty);
            }
        }
        
        public void OnSkeletonsAttack()
        {
            // Subscribed before the attack starts, so a completion raised during
            // StartAttackFeature is still caught.
            objSkeletonAnimation.SkeletonAnimationComplete += OnSkeletonAnimationCompleted;
            objSkeletonAnimation.StartAttackFeature();
        }
        
        protected void OnSkeletonAnimationCompleted(object sender, System.EventArgs e)
        {
            // Removing the handler here keeps a later attack from raising SkeletonAnimationInBonus
            // twice.
            objSkeletonAnimation.SkeletonAnimationComplete -= OnSkeletonAnimationCompleted;
            
            var handler = SkeletonAnimationInBonus;
            if (handler != null)
            { 
                handler(this, System.EventArgs.Empty);
            }
        }
    }
}
