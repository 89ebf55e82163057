namespace EVDALIX.Games.I0
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Genesis.Audio;
    using Genesis.Presentation.ReelAimationSet;
    using Genesis.Presentation.Reels;
    using Genesis.Presentation.Wincycle;
    using UnityEngine;
    using Games.I0.I005;

    /// <summary>
    /// LPL slot machine reel player
    /// </summary>
    public partial class LPLSlotMachineReelPlayer : SlotReelPlayer
    {
        [SerializeField]
        private Vector3 v3BaseReelPosition;

        [SerializeField]
        private Vector3 vFreeSpinReelPosition;

        [SerializeField]
        private Vector3 v3BaseReelScale;

        [SerializeField]
        private Vector3 vFreeSpinReelScale;

        [SerializeField]
        private UITexture texReelTextue;

        [SerializeField]
        private GameObject goLockWildBar;

        public EventHandler<EventArgs> EvBonusComplete;

        public EventHandler<EventArgs> EvOnWildLockComplete;

        /// <summary>
        /// The record symbol's played animation name
        /// </summary>
        private Dictionary<string, PlaySymbolAnimationInfo> playSymbolAnimationInfos = new Dictionary<string, PlaySymbolAnimationInfo>();

        public bool IsPlaySymbolAnimations
        {
            private set;
            get;
        }
        
        public bool IsTriggeredPotOfGold
        {
            get
            {
                return lplWinCycle.IsTriggeredPotOfGold;
            }
        }

        /// <summary>
        /// LPL WinCycle Controller
        /// </summary>
        /// <value>LPL WinCycle Controller</value>
        private LPLWincycleController lplWinCycle
        {
            get
            {
                return WinCycle as LPLWincycleController;
            }
        }

        /// <summary>
        /// LPL Reel Set.
        /// </summary>
        /// <value>LPL Reel Set</value>
        private LPLScrollingReelSet lplReelSet
        {
            get
            {
                return Reels as LPLScrollingReelSet;
            }
        }

        private LPLRespinData m_RespinData = new LPLRespinData();

        public void ClearPotOfGoldFlag()
        {
            lplWinCycle.ClearPotOfGoldFlag();
        }

        public void SetBonusStatus(E_BonusStatus bonusStatus)
        {
            lplWinCycle.SetBonusStatus(bonusStatus); 
        }

        /// <summary>
        /// Sets the base reel position and scale.
        /// </summary>
        public void SetBaseReel()
        {
            // The lock wild bar shows only in the free spin layout.
            goLockWildBar.SetActive(false);
            texReelTextue.transform.localPosition = v3BaseReelPosition;
            texReelTextue.transform.localScale = v3BaseReelScale;
        }

        /// <summary>
        /// Sets the free spin reel position and scale.
        /// </summary>
        public void SetFreeSpinReel()
        {
            goLockWildBar.SetActive(true);
            texReelTextue.transform.localPosition = vFreeSpinReelPosition;
            texReelTextue.transform.localScale = vFreeSpinReelScale;
        }

        /// <summary>
        /// Shows the pot of gold win.
        /// </summary>
        /// <param name="potOfGoldInfos">Pot of gold infos.</param>
        /// <remarks><paramref name="potOfGoldInfos"/> is a array, because in free spin, more than one pot of gold symbol is possible to appears in the same time.</remarks>
        public void ShowPotOfGoldWin(LPLPotOfGoldInfo[] potOfGoldInfos)
        {
            if (potOfGoldInfos != null && potOfGoldInfos.Length > 0)
            {
                // The handler is removed again in OnBonusComplete, so each call with pot of gold
                // infos adds exactly one subscription for one completion.
                lplWinCycle.EvBonusComplete += OnBonusComplete;

                // Start to check pot of gold symbols, show pot of gold win and calculate total win.
                Coroutine potOfGold = StartCoroutine(lplWinCycle.ShowPotOfGold(potOfGoldInfos));
            }
            else
            {
                // A null or empty array completes at once, so listeners of EvBonusComplete are
                // always raised once per call.
                OnBonusComplete(null, EventArgs.Empty);
            }
        }

        public void StartRespin(IList<int> reelsToSpinIndexes
                               ,IList<long> reelStopPosition
                               ,IList<LPLScatterInfo> scatterInfos
                               ,IList<LPLScatterInfo> scatterInfosAfterRespin)
        {
            // Invalid data is dropped silently: no scatter feature starts and no event is raised.
            if (IsLegalRespinData(reelsToSpinIndexes, reelStopPosition, scatterInfos))
            {
                // Cache spin info to replace the info which from request response. (for Replay Last Round feature)
                m_RespinData.reelsToSpinIndexes = new List<int>(reelsToSpinIndexes);
                m_RespinData.reelStopPosition = new List<long>(reelStopPosition);
                m_RespinData.scatterInfos = new List<LPLScatterInfo>(scatterInfos);
                m_RespinData.scatterInfosAfterRespin = scatterInfosAfterRespin == null ? null : new List<LPLScatterInfo>(scatterInfosAfterRespin);
                // Free spins count as triggered exactly when an after-respin scatter list is
                // passed, even an empty one.
                m_RespinData.isTriggerFreeSpin = (scatterInfosAfterRespin == null) ? false : true;

                // The scatter finish handler is subscribed before the scatter feature starts, so a
                // finish raised during that call is not missed.
                lplWinCycle.ScatterPlayFinish += OnScatterPlayFinish;
                lplWinCycle.ShowScatterFeature(scatterInfos);
            }
        }

        /// <summary>
        /// The scatters that stay have played: the other reels spin again and stop on the respin's
        /// positions.
        /// </summary>
        private void OnScatterPlayFinish(object sender, EventArgs e)
        {
            lplWinCycle.ScatterPlayFinish -= OnScatterPlayFinish;

            if (IsLegalRespinData(m_RespinData))
            {
                lplReelSet.OnRespinComplete += OnRespinComplete;
                lplReelSet.StartRespin(m_RespinData);
            }
        }

        /// <summary>
        /// The respin has stopped; EvBonusComplete tells the machine.
        /// </summary>
        private void OnRespinComplete(object sender, EventArgs e)
        {
            lplReelSet.OnRespinComplete -= OnRespinComplete;
            OnBonusComplete(this, EventArgs.Empty);
        }

        /// <summary>
        /// Plays, or hides, the reel animation of the given key on the given symbol cells, and
        /// records what plays so StopAllSymbolAnimations can take it down.
        /// </summary>
        public void ToggleSpecifySymbolsAnimation(IList<int> symbolIndexes, string animationKey, bool isPlay)
        {
            ReelAimation animation = lplWinCycle.ReelAnimationSet.GetReelAimationByKey(animationKey);
            for (int i = 0; i < symbolIndexes.Count; i++)
            {
                if (isPlay)
                {
                    animation.Play(symbolIndexes[i]);
                }
                else
                {
                    animation.Hide(symbolIndexes[i]);
                }
            }

            if (isPlay)
            {
                playSymbolAnimationInfos[animationKey] = new PlaySymbolAnimationInfo(symbolIndexes, animationKey);
            }
            else
            {
                playSymbolAnimationInfos.Remove(animationKey);
            }
            IsPlaySymbolAnimations = playSymbolAnimationInfos.Count > 0;
        }

        /// <summary>
        /// Hides every symbol animation ToggleSpecifySymbolsAnimation has played.
        /// </summary>
        public void StopAllSymbolAnimations()
        {
            foreach (PlaySymbolAnimationInfo info in playSymbolAnimationInfos.Values)
            {
                ReelAimation animation = lplWinCycle.ReelAnimationSet.GetReelAimationByKey(info.animationKey);
                for (int i = 0; i < info.symbolIndexes.Count; i++)
                {
                    animation.Hide(info.symbolIndexes[i]);
                }
                info.Clear();
            }
            playSymbolAnimationInfos.Clear();
            IsPlaySymbolAnimations = false;
        }

        void OnBonusComplete(object sender, EventArgs e)
        {
            // Unsubscribing first keeps a later bonus from calling this twice through a stale
            // subscription.
            lplWinCycle.EvBonusComplete -= OnBonusComplete;

            if (EvBonusComplete != null)
            {
                EvBonusComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 檢查索引值是否小於動畫轉輪
        /// </summary>
        /// <returns><c>true</c> if is legal reel index the specified idx; otherwise, <c>false</c>.</returns>
        /// <param name="idx">Index we want to check.</param>
        private bool IsLegalReelIndex(int idx)
        {
            // Valid indexes run from zero to one less than the reel count; for three reels, 0 to
            // 2.
            return idx < Reels.Reels.Count && idx >= 0;
        }

        private bool IsLegalRespinData(LPLRespinData data)
        {
            // Null data counts as not legal, not as an error.
            return data != null ? data.IsAllDataReady : false;
        }

        private bool IsLegalRespinData(IList<int> reelsToSpinIndexes
                                      ,IList<long> reelStopPosition
                                      ,IList<LPLScatterInfo> scatterInfos)
        {
            // Every reel index needs a matching stop position, and at least one scatter must be
            // present; an empty scatter list rejects the respin.
            return reelsToSpinIndexes != null 
                && reelStopPosition != null 
                && reelsToSpinIndexes.Count == reelStopPosition.Count
                && scatterInfos != null
                && scatterInfos.Count > 0;
        }

        /// <summary>
        /// Starts the lock wild transition.
        /// </summary>
        /// <param name="transitionListToWild">Transition list to wild.</param>
        public void StartLockWildTransition(List<int> transitionListToWild)
        {
            if (transitionListToWild != null && transitionListToWild.Count > 0)
            {
                // The handler unsubscribes itself in OnLockWildTransitionComplete, pairing one
                // subscription with one completion.
                lplWinCycle.EvWildTransitionComplete += OnLockWildTransitionComplete;
                lplWinCycle.TransitionToWIld(transitionListToWild);
            }
            else
            {
                // A null or empty list still raises EvOnWildLockComplete, so the caller's sequence
                // continues.
                OnLockWildTransitionComplete(this, EventArgs.Empty);
            }
        }

        public void OnLockWildTransitionComplete(object sender, EventArgs e)
        {
            // Removing a handler that was never added is harmless, so the direct call from the
            // empty-list case is fine.
            lplWinCycle.EvWildTransitionComplete -= OnLockWildTransitionComplete;

            if (EvOnWildLockComplete != null)
            {
                EvOnWildLockComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clears the lock wild.
        /// </summary>
        public void ClearLockWild()
        {
            lplWinCycle.ClearLockWild();
        }

        public void FreeSpinStop(List<List<string>> llsSymbols)
        {
            lplReelSet.FreeSpinStop(llsSymbols);
        }

        public void FreeSpinQuickStop(List<List<string>> llsSymbols)
        {
            lplReelSet.FreeSpinQuickStop(llsSymbols);
        }
        
        /// <summary>
        /// Play symbol animation info.
        /// </summary>
        private class PlaySymbolAnimationInfo
        {
            /// <summary>
            /// The symbol index in the play list.
            /// </summary>
            public IList<int> symbolIndexes;
            
            /// <summary>
            /// The animation key in the list of PlaySymbolAnimation enum.
            /// </summary>
            public string animationKey;

            public PlaySymbolAnimationInfo()
            {
                symbolIndexes = new List<int>();
            }

            public PlaySymbolAnimationInfo(IList<int> symbolIndexes, string animationKey)
            {
                // The index list is copied so the stored info does not follow the caller's list.
                this.symbolIndexes = new List<int>(symbolIndexes);
                this.animationKey = animationKey;
            }

            /// <summary>
            /// Clear.
            /// </summary>
            public void Clear()
            {
                symbolIndexes.Clear();
                animationKey = string.Empty;
            }
        }
    }
}
