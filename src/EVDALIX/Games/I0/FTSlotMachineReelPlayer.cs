/*
 * Turns the reel positions listed in ReplaceWild into wild symbols one at a time through a cascade
 * animation. StartSwitchWild flattens every group of indices into m_ReplaceWildIdx, then for each
 * index plays the animation and hides the reel symbol. Each completion calls
 * OnSymbolTransitionAnimateFinished, which switches the next listed position to "WILD" and
 * advances iCurrentCounter; once the counter reaches the list length, OnReplaceWildCallBack runs.
 * Both fields are reset at the start of each run.
 */
using Genesis.Presentation;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class FTSlotMachineReelPlayer : SlotReelPlayer
    {
        [SerializeField]
        protected FTReelAimationSetGenerator m_AnimationSet;

        [SerializeField]
        protected string m_CascadeAnimaitonSetName = string.Empty;

        protected override IEnumerator StartSwitchWild()
        {
            iCurrentCounter = 0;
            // Reels must be an FTScrollingReelSet, otherwise this cast throws.
            FTScrollingReelSet scroll = (FTScrollingReelSet)Reels;

            FTReelAimation cascadeAnimation = m_AnimationSet.GetFTReelAimationByKey(m_CascadeAnimaitonSetName);

            yield return new WaitForSeconds(0.1f);

            m_ReplaceWildIdx.Clear();

            // Every group's indices are gathered first, so each is played once and the counter
            // reaches the combined total only at the last of them.
            for (int i = 0; i < ReplaceWild.Count; i++)
            {
                m_ReplaceWildIdx.AddRange(ReplaceWild.Values[i]);
            }

            for (int j = 0; j < m_ReplaceWildIdx.Count; j++)
            {
                if (cascadeAnimation != null)
                {
                    cascadeAnimation.OnFTAnimationComplete += OnSymbolTransitionAnimateFinished;
                    cascadeAnimation.Play(m_ReplaceWildIdx[j]);
                    scroll.HideReelSymbol(m_ReplaceWildIdx[j]);
                }
                else
                {
                    // Without an animation every position is switched at once inside this loop,
                    // and the last call runs OnReplaceWildCallBack before the coroutine ends.
                    OnSymbolTransitionAnimateFinished(null, System.EventArgs.Empty);
                }
            }
        }

        public System.EventHandler<System.EventArgs> TransitionComplete;

        protected void OnSymbolTransitionAnimateFinished(object sender, System.EventArgs e)
        {
            FTReelAimation cascadeAnimation = m_AnimationSet.GetFTReelAimationByKey(m_CascadeAnimaitonSetName);

            if (cascadeAnimation != null)
            {
                cascadeAnimation.OnFTAnimationComplete -= OnSymbolTransitionAnimateFinished;
            }
            // The position comes from the counter, not from the sender, so positions turn wild in
            // list order whichever animation finished first.
            Reels.SwitchReelSymbol(m_ReplaceWildIdx[iCurrentCounter], "WILD");

            iCurrentCounter++;
            if (iCurrentCounter >= m_ReplaceWildIdx.Count)
            {
                OnReplaceWildCallBack();
            }
        }
        int iCurrentCounter;
        List<int> m_ReplaceWildIdx = new List<int>();
    }
}
