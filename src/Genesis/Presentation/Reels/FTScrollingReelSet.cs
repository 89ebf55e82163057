/*
 * Runs cascade rounds on FTScrollingReel components, swapping "Replace" placeholder symbols for
 * new ones and reporting when all of the round's reels are done. A round counts the reels that
 * have placeholders, subscribes to each one's OnCascadeDone and starts its cascade.
 * OnCascadeReelDone counts down and raises OnCascadeDone at zero. Because cascadingReelsCount is
 * shared by all of these, each new round resets it.
 */
using Genesis.M4.BusinessLogic;
using System;
using System.Collections.Generic;

namespace Genesis.Presentation.Reels
{
    public class FTScrollingReelSet : ScrollingReelSet
    {
        public int cascadeAnimationCounter;
        public int cascadeAnimationFinishedCounter;
        public EventHandler<EventArgs> CascadeAnimationFinished;
        private int cascadingReelsCount;
        public EventHandler<EventArgs> OnCascadeDone;

        /// <summary>
        /// Copies each business-logic reel's symbols to the presentation reel at the same index.
        /// newReels must be no longer than Reels, and every reel used must be an FTScrollingReel.
        /// </summary>
        public void SetSymbols(Genesis.M4.BusinessLogic.Reel[] newReels)
        {
            for (int i = 0; i < newReels.Length; i++)
            {
                FTScrollingReel reel = this.Reels[i] as FTScrollingReel;
                reel.SetSymbols(newReels[i].Symbols);
            }
        }

        /// <summary>
        /// Makes the base set build FTScrollingReel components, which the casts in this class
        /// depend on.
        /// </summary>
        protected override ScrollingReel AddReelComponent(UnityEngine.GameObject rootObj)
        {
            ScrollingReel ret = rootObj.AddComponent<FTScrollingReel>();
            return ret;
        }

        public void HideReelSymbol(int nSymbolIndex)
        {
            // Indexes run reel by reel. With Rows = 3, index 7 goes to reel 2 (7 / 3) with
            // argument 2 ((7 % 3) + 1).
            this.Reels[nSymbolIndex / Rows].HideReelSymbol((nSymbolIndex % Rows) + 1);
        }
        public void PlayCascadeRound(Genesis.M4.BusinessLogic.Reel[] symbToReplace, Genesis.M4.BusinessLogic.Reel[] cascadedReels)
        {
            cascadingReelsCount = 0;
            for (int i = 0; i < symbToReplace.Length; i++)
            {
                List<int> placeHolderIndexes = new List<int>();
                List<string> cascadedSymbols = new List<string>();
                for (int j = 0; j < symbToReplace[i].Symbols.Length; j++)
                {
                    // The n-th placeholder on a reel takes the n-th symbol of the matching
                    // cascaded reel, because cascadedSymbols.Count counts the placeholders found
                    // so far. For example, placeholders at rows 1 and 3 take cascaded symbols 0
                    // and 1.
                    if (symbToReplace[i].Symbols[j].Symbol == "Replace")
                    {
                        placeHolderIndexes.Add(j);
                        cascadedSymbols.Add(cascadedReels[i].Symbols[cascadedSymbols.Count].Symbol);
                    }
                }
                if (placeHolderIndexes.Count > 0)
                {
                    // Only reels with placeholders are counted. If no reel has any, the count
                    // stays zero and OnCascadeDone is not raised.
                    cascadingReelsCount++;
                    ((FTScrollingReel)this.Reels[i]).OnCascadeDone += OnCascadeReelDone;
                    ((FTScrollingReel)this.Reels[i]).ProcessCascade(placeHolderIndexes, cascadedSymbols, i);
                }
            }
        }
        public void OnCascadeAnimationFinished()
        {
            // Raises the event only after the finished counter has reached the animation counter.
            // Both counters are public and are not changed here.
            if (cascadeAnimationCounter > cascadeAnimationFinishedCounter) return;
            if (CascadeAnimationFinished != null)
            {
                CascadeAnimationFinished(this, EventArgs.Empty);
            }
        }

        public void PlayCoinCascadeRound(Genesis.M4.BusinessLogic.Reel[] symbToReplace, Genesis.M4.BusinessLogic.Reel[] cascadedReels)
        {
            cascadingReelsCount = 0;
            // Coin cascades look only at reel index 2.
            int number=2;
            
            List<int> placeHolderIndexes = new List<int>();
            List<string> cascadedSymbols = new List<string>();
            for (int j = 0; j < symbToReplace[number].Symbols.Length; j++)
            {
                if (symbToReplace[number].Symbols[j].Symbol == "Replace")
                {
                    placeHolderIndexes.Add(j);
                    cascadedSymbols.Add(cascadedReels[number].Symbols[cascadedSymbols.Count].Symbol);
                }
            }
            if (placeHolderIndexes.Count > 0)
            {
                cascadingReelsCount++;
                ((FTScrollingReel)this.Reels[number]).OnCascadeDone += OnCascadeReelDone;
                ((FTScrollingReel)this.Reels[number]).ProcessCoinCascade(placeHolderIndexes, cascadedSymbols, number);
            }
        }

        private void OnCascadeReelDone(object sender, EventArgs e)
        {
            // The last reel to finish brings the count to zero. Unsubscribing from every reel then
            // keeps the next round's += from stacking handlers.
            cascadingReelsCount--;
            if (cascadingReelsCount == 0)
            {
                // Reels stay subscribed if OnCascadeDone has no listener.
                if (OnCascadeDone != null)
                {
                    for (int i = 0; i < this.Reels.Count; i++)
                    {
                        ((FTScrollingReel)this.Reels[i]).OnCascadeDone -= OnCascadeReelDone;
                    }
                    if (OnCascadeDone != null)
                    {
                        OnCascadeDone(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
