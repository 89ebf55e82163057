/*
 * Builds each reel of a scrolling reel set as a MysticScrollingReel and drives the reels as a
 * group. Each added reel gets a slide tween from its layout position to a point ReelOffsetY
 * higher, with its own start delay, and the set subscribes to that reel's finish events.
 * ReelsMovingOut and ReelsMovingBack start every reel and count the finish events that come back,
 * raising one set-level event once all reels have reported. The other methods pass server reel
 * results and locked symbols down to the matching reel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Genesis;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels;
using EVDALIX.Games.I0.I008;

namespace EVDALIX.Games.I0 {
    [AddComponentMenu("EVDALIX/SLOTS/I0/I008/Scrolling Reel Set")]
    public class MysticScrollingReelSet : ScrollingReelSet {

        [SerializeField]
        private float ReelOffsetY = 500f;

        [SerializeField]
        private AnimationCurve TweenMovingOutCurve;
        [SerializeField]
        private AnimationCurve TweenMoveingBackCurve;
        [SerializeField]
        private UITweener.Method TweenMethod;
        [SerializeField]
        private float TweenDuration = 1f;
        [SerializeField]
        private float[] TweenDelays;

        /// <summary>
        /// Raised once per ReelsMovingOut call, after the last reel's slide has finished; the event
        /// below does the same for ReelsMovingBack.
        /// </summary>
        public EventHandler<EventArgs> OnAllReelMovingOutFinished;
        public EventHandler<EventArgs> OnAllReelMovingBackFinished;

        /// <summary>
        /// Counts AddReelComponent calls and is never reset, so it gives each reel its creation
        /// index, used both as the reel's Index and as its slot in TweenDelays.
        /// </summary>
        private int currentAddedReelIndex;

        /// <summary>
        /// Finish events received since the last move started; both directions share it, so a move
        /// out and a move back must not overlap or their counts mix.
        /// </summary>
        private int currentMovingCount;

        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            var reel = rootObj.AddComponent<MysticScrollingReel>();
            var from = rootObj.transform.localPosition;
            // Example: a reel laid out at (120, -40, 0) with the default ReelOffsetY of 500 slides
            // between (120, -40, 0) and (120, 460, 0).
            var to = new Vector3(
                    rootObj.transform.localPosition.x,
                    rootObj.transform.localPosition.y + ReelOffsetY,
                    rootObj.transform.localPosition.z
                    );

            reel.Index = currentAddedReelIndex;
            reel.OnMovingOutFinished += OnReelsMovingOutFinished;
            reel.OnMovingBackFinished += OnReelsMovingBackFinished;
            // TweenDelays needs an entry for every reel that will be added, because the nth reel
            // created reads TweenDelays[n].
            reel.SetupTweenerData(TweenMovingOutCurve, TweenMoveingBackCurve, from, to, TweenDuration, TweenDelays[currentAddedReelIndex], TweenMethod);

            currentAddedReelIndex++;

            return reel;
        }

        public void HideReels()
        {
            for (int i = 0; i < Reels.Count; ++i)
            {
                // The cast relies on every reel being a MysticScrollingReel, which
                // AddReelComponent ensures for the reels it creates; any other reel type gives
                // null here.
                MysticScrollingReel currentReel = Reels[i] as MysticScrollingReel;
                currentReel.HideReel();
            }
        }

        [ContextMenu("Test reels moving out")]
        public void ReelsMovingOut()
        {
            // Reset before any reel starts, so this move's finish events are counted from zero.
            currentMovingCount = 0;
            for (int i = 0; i < Reels.Count; ++i)
            {
                MysticScrollingReel currentReel = Reels[i] as MysticScrollingReel;
                currentReel.StartMovingOut();
            }
        }

        [ContextMenu("Test reels moving back")]
        public void ReelsMovingBack()
        {
            currentMovingCount = 0;
            for (int i = 0; i < Reels.Count; ++i)
            {
                MysticScrollingReel currentReel = Reels[i] as MysticScrollingReel;
                currentReel.StartMovingBack();
            }
        }

        public void SetSymbols(Genesis.M4.BusinessLogic.Reel[] newReels)
        {
            // newReels is indexed in step with Reels, so it must not hold more entries than there
            // are reels; each reel keeps only its visible rows from its entry.
            for (int i = 0; i < newReels.Length; ++i)
            {
                MysticScrollingReel currentReel = Reels[i] as MysticScrollingReel;
                currentReel.SetSymbols(newReels[i].Symbols);
            }
        }

        public void ClearLockedSymbols() {
            for (int i = 0; i < Reels.Count; i++) {
                MysticScrollingReel reel = Reels[i] as MysticScrollingReel;
                reel.ClearSubstitutedSymbols();
            }
        }

        public void LockSymbols(List<LockedSymbol> lockedSymbols) {
            for (int i = 0; i < lockedSymbols.Count; i++) {
                LockedSymbol lockedSymbol = lockedSymbols[i];
                // Column and Row are 1-based: a locked symbol at column 3, row 1 goes to Reels[2]
                // as row 0.
                MysticScrollingReel reel = Reels[lockedSymbol.Column - 1] as MysticScrollingReel;
                reel.AddSubstitutedSymbol(lockedSymbol.Row - 1, lockedSymbol.Symbol);
            }
        }

        #region Private Method

        void OnReelsMovingOutFinished(object sender, EventArgs e)
        {
            // Each reel reports once per move; when the count reaches Reels.Count the set-level
            // event fires.
            currentMovingCount++;
            if (IsMovingFinished())
            {
                if (OnAllReelMovingOutFinished != null)
                    OnAllReelMovingOutFinished(this, EventArgs.Empty);
            }
        }

        void OnReelsMovingBackFinished(object sender, EventArgs e)
        {
            currentMovingCount++;
            if (IsMovingFinished())
            {
                if (OnAllReelMovingBackFinished != null)
                    OnAllReelMovingBackFinished(this, EventArgs.Empty);
            }
        }

        bool IsMovingFinished()
        {
            return currentMovingCount == Reels.Count;
        }

        #endregion
    }
}
