/*
 * A reel set that respins a chosen subset of reels and can force free-spin stops on all reels.
 * StartRespin spins the listed reels with staggered delays at the respin speed. Once every listed
 * reel has reported a spin, a coroutine waits respinToStopInterval and stops each reel at its
 * given position. OnReelReadyToStop switches a reel to the ready-to-stop speed. The last reel to
 * stop clears the respin state, restores the default delays and speeds, and raises
 * OnRespinComplete. The counters and m_RespinData are shared state that StartRespin resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EVDALIX.Games.I0.I005;
using Genesis.Presentation.Reels.Events;
using UnityEngine;

namespace Genesis.Presentation.Reels
{

    public class LPLScrollingReelSet : ScrollingReelSet
    {
        /// <summary>
        /// Kept for the delayed stop and for clearing the respin flags once every reel has stopped.
        /// </summary>
        private LPLRespinData m_RespinData;

        [SerializeField]
        protected float respinStartInitDelay;

        [SerializeField]
        protected float respinStartInterval;

        [SerializeField]
        protected float respinStopInitDelay;

        [SerializeField]
        protected float respinStopInterval;

        [SerializeField]
        protected float respinToStopInterval;

        /// <summary>
        /// Copied into each reel when it is created; the reel's respin stop path runs only when
        /// this value is greater than its row count.
        /// </summary>
        [SerializeField]
        protected int reelReadyToStopSymbolCount;

        [SerializeField]
        protected float respinStartScrollSpeed;

        [SerializeField]
        protected float respinReadyToStopScrollSpeed;

        /// <summary>
        /// Counts respin reels that have reported a spin; compared with m_iSpinSpecifyCount.
        /// </summary>
        private int m_iSpinFinishCount;
        private int m_iStopFinieshCount;
        private int m_iSpinSpecifyCount;
        private bool IsOnRespin;

        public event EventHandler<EventArgs> OnRespinComplete;

        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            // Reels are created as LPLScrollingReel, so the later casts to that type hold for
            // every reel in this set.
            ScrollingReel lplScrollingReel = rootObj.AddComponent<LPLScrollingReel>();

            // set the custom ready to stop symbol count value
            LPLScrollingReel reel = lplScrollingReel as LPLScrollingReel;
            reel.ReadyToStopSymbolCount = reelReadyToStopSymbolCount;

            return lplScrollingReel;
        }

        /// <summary>
        /// Spins the respin's reels one after another at the respin speed. Once all of them run,
        /// they are stopped on the respin's positions after respinToStopInterval; OnRespinComplete
        /// is raised when the last one has stopped.
        /// </summary>
        public void StartRespin(LPLRespinData respinData)
        {
            // Only null lists and unequal counts are rejected; every listed index must already be
            // a valid position in Reels. With empty lists no reel spins, so OnRespinComplete is
            // never raised.
            if (!IsLegalRespinData(respinData.reelsToSpinIndexes, respinData.reelStopPosition))
            {
                return;
            }

            m_RespinData = respinData;
            IsOnRespin = true;
            m_iSpinSpecifyCount = respinData.reelsToSpinIndexes.Count;
            m_iSpinFinishCount = 0;
            m_iStopFinieshCount = 0;
            for (int i = 0; i < m_iSpinSpecifyCount; i++)
            {
                LPLScrollingReel reel = (LPLScrollingReel)Reels[respinData.reelsToSpinIndexes[i]];
                reel.IsOnRespin = true;
                // Starts and stops are staggered by list order. With an initial delay of 0.2 and
                // an interval of 0.1, the third reel (i = 2) starts after 0.4.
                reel.StartDelay = respinStartInitDelay + respinStartInterval * i;
                reel.StopDelay = respinStopInitDelay + respinStopInterval * i;
                reel.ScrollSpeed = respinStartScrollSpeed;
                // These handlers are attached for each respin and detached as they fire, so a
                // reel's later ordinary spins leave the counters alone.
                reel.ReelSpin += OnRespinReelSpin;
                reel.ReelReadyToStop += OnReelReadyToStop;
                reel.ReelStop += OnRespinReelStop;
                reel.Spin();
            }
        }

        private void OnRespinReelSpin(object sender, ReelSpinEvent e)
        {
            ((Reel)sender).ReelSpin -= OnRespinReelSpin;
            m_iSpinFinishCount++;
            if (IsSpinReelsComplete())
            {
                // Runs once, when the spin count reaches the number of respin reels.
                StartCoroutine(StopRespinReelsAfterInterval());
            }
        }

        /// <summary>
        /// The last respun reel to stop ends the respin: the reels leave the respin state and get
        /// their base delays and speeds back.
        /// </summary>
        private void OnRespinReelStop(object sender, ReelStopEvent e)
        {
            ScrollingReel reel = (ScrollingReel)sender;
            reel.ReelStop -= OnRespinReelStop;
            // Both handlers are detached here; ReelSpin was already detached when the spin was
            // reported.
            reel.ReelReadyToStop -= OnReelReadyToStop;
            m_iStopFinieshCount++;
            if (!IsStopReelsComplete())
            {
                return;
            }

            IsOnRespin = false;
            for (int i = 0; i < m_RespinData.reelsToSpinIndexes.Count; i++)
            {
                ((LPLScrollingReel)Reels[m_RespinData.reelsToSpinIndexes[i]]).IsOnRespin = false;
            }
            // Defaults are restored for every reel in the set, not only the reels that were
            // respun.
            ResetDelayTimeToDefault();
            ResetScrollSpeedToDefault();

            if (OnRespinComplete != null)
            {
                OnRespinComplete(this, EventArgs.Empty);
            }
        }

        // 告诉客户端那一列停，转到什么位置
        public void StopRespinSpecifyReels(IList<int> reelIndexes, IList<long> stopIndexes)
        {
            // stopIndexes[i] belongs to reelIndexes[i]; if the counts differ, no reel is stopped.
            if (reelIndexes.Count != stopIndexes.Count)
            {
                return;
            }

            int reelIdx = 0;
            for (int i = 0; i < reelIndexes.Count; i++)
            {
                reelIdx = reelIndexes[i];
                if (IsLegalReelIndex(reelIdx))
                {
                    Reels[reelIdx].Stop(stopIndexes[i]);
                }
            }

        }

        // 符号组成2个场景：继续循环滚动，停止滚动
        private void OnReelReadyToStop(object sender, EventArgs e)
        {
            var reel = sender as ScrollingReel;

            // The handler is attached only during a respin, and this check also ignores calls that
            // arrive after the respin has ended.
            if (IsOnRespin)
            {
                if (reel != null)
                {
                    reel.ScrollSpeed = respinReadyToStopScrollSpeed;
                }
            }
        }

        private IEnumerator StopRespinReelsAfterInterval()
        {
            // Wait for seconds.  
            yield return new WaitForSeconds(respinToStopInterval);  

            // Should be called after 'seconds' interval.  
            if (CanBeStopSpecifyReels())
              {  
                StopRespinSpecifyReels(m_RespinData.reelsToSpinIndexes, m_RespinData.reelStopPosition);
              }

        }

        private void ResetDelayTimeToDefault()
        {
            // The loop runs over StartDelays; a stop delay is applied only where StopDelays has an
            // entry at the same index.
            for (int i = 0; i < StartDelays.Count; i++)
            {
                ScrollingReel reel = this.Reels[i] as ScrollingReel;
                if (StartDelays != null)
                {
                    if (StartDelays.Count > i)
                    {
                        reel.StartDelay = StartDelays[i];
                    }
                }

                if (StopDelays!= null)
                {
                    if (StopDelays.Count > i)
                    {
                    reel.StopDelay = StopDelays[i];
                    }
                }
        
            }

        }

        private void ResetScrollSpeedToDefault()
        {
            for (int i = 0; i < SpinSpeeds.Count; i++)
            {
                ScrollingReel reel = this.Reels[i] as ScrollingReel;
                reel.ScrollSpeed = SpinSpeeds[i];
            }
        }

        private bool IsSpinReelsComplete()
        {
            return m_iSpinSpecifyCount == m_iSpinFinishCount;
        }

        private bool IsStopReelsComplete()
        {
            return m_iStopFinieshCount == m_iSpinSpecifyCount;
        }

        private bool IsLegalReelIndex(int idx)
        {
           return idx < Reels.Count;
        }

        private bool IsLegalRespinData(IList<int> reelsToSpinIndexes, IList<long> reelStopPosition)
        {
            return reelsToSpinIndexes != null && reelStopPosition != null && reelsToSpinIndexes.Count == reelStopPosition.Count;
        }
        
        private bool CanBeStopSpecifyReels()
        {
            return m_RespinData != null
            && m_RespinData.reelStopPosition.Count == m_RespinData.reelsToSpinIndexes.Count;
        }

        /// <summary>
        /// A repeated call is ignored while m_bIsTriggerStop is set. llsSymbols needs one list per
        /// reel, and each list needs at least Rows names.
        /// </summary>
        public void FreeSpinStop(List<List<string>> llsSymbols)
        {
            if (m_bIsTriggerStop)
            {
                return;
            }
            m_bIsTriggerStop = true;
            for (int i = 0; i < Reels.Count; ++i)
            {
                var llsymbol = llsSymbols[i];

                LPLScrollingReel reel = (LPLScrollingReel)Reels[i];
                reel.FreeSpinStop(llsymbol);
            }
        }

        /// <summary>
        /// Works the same way as FreeSpinStop, but each reel is quick-stopped.
        /// </summary>
        public void FreeSpinQuickStop(List<List<string>> llsSymbols)
        {
            if (m_bIsTriggerStop)
            {
                return;
            }
            m_bIsTriggerStop = true;
            for (int i = 0; i < Reels.Count; ++i)
            {
                var llsymbol = llsSymbols[i];

                LPLScrollingReel reel = (LPLScrollingReel)Reels[i];
                reel.FreeSpinQuickStop(llsymbol);
            }
        }
    }
}
