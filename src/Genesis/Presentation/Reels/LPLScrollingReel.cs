/*
 * A scrolling reel that can land on respin or free-spin positions instead of its normal stop.
 * Awake subscribes to SymbolAdded and ReelReadyToStop. The ready flag set by that event decides,
 * in enqueueFinalSymbols, whether the respin queue or the free-spin queue replaces the base final
 * symbols. OnReelStop clears the flag for the next spin. Every symbol is cast to LPLGAFSymbol and
 * receives the respin and ready flags.
 */
using System;
using System.Collections.Generic;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.GAF;
using Genesis.Presentation.Reels.Events;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
    public class LPLScrollingReel : ScrollingReel
    {
        private bool m_bIsOnRespin;
        private bool m_bIsReadyToStop;

        private bool m_bIsFreeSpinStop;
        /// <summary>
        /// Symbol names indexed by row. EnqueueFinalSymbolsForfreeSpin reads them from Rows - 1
        /// down to 0.
        /// </summary>
        private IList<string> m_llsFreeSpinymbols;

        public LPLScrollingReel()
              : base()
        {

        }

        protected void Awake()
        {
            SymbolAdded += OnSymbolAdded;
            ReelReadyToStop += OnReelReadyToStop;

        }

        public int ReadyToStopSymbolCount { get; set; }
        /// <summary>
        /// The setter pushes the flag to every current symbol. Symbols added later get it in
        /// OnSymbolAdded.
        /// </summary>
        public bool IsOnRespin
        {
            get { return m_bIsOnRespin; }
            set
            {
                m_bIsOnRespin = value;
                foreach (Symbol symbol in m_aoSymbols)
                {
                    LPLGAFSymbol lplGafSymbol = symbol as LPLGAFSymbol;
                    lplGafSymbol.IsRespin = value;
                }
            }
        }

        protected override void OnReelStop()
        {
            base.OnReelStop();
            // Cleared so the next spin starts out not ready.
            m_bIsReadyToStop = false;


            if (m_bIsOnRespin)
            {
                foreach (Symbol symbol in m_aoSymbols)
                {
                    LPLGAFSymbol lplGafSymbol = symbol as LPLGAFSymbol;
                    lplGafSymbol.EnableSymbolShaker();
                }
            }
        }

        protected override void enqueueFinalSymbols()
        {
            if (m_bIsOnRespin)
            {
                if (m_bIsReadyToStop)
                {
                    // The respin queue is used only when ReadyToStopSymbolCount is greater than
                    // Rows.
                    if (ReadyToStopSymbolCount > Rows)
                    {
                        EnqueueFinalSymbolsForRespin();
                        return;
                    }
                }
            }
            // The free-spin path needs both the flag and a symbol list, which FreeSpinStop and
            // FreeSpinQuickStop supply.
            if (m_bIsFreeSpinStop)
            {
                if (m_bIsReadyToStop)
                {
                    if (m_llsFreeSpinymbols != null)
                    {
                        EnqueueFinalSymbolsForfreeSpin();
                        return;
                    }
                }

            }
            base.enqueueFinalSymbols();
        }

        private void OnReelReadyToStop(object sender, EventArgs e)
        {
            m_bIsReadyToStop = true;
        }

        private void EnqueueFinalSymbolsForRespin()
        {
            m_queStopIndecies.Clear();
            // Enqueues ReadyToStopSymbolCount + 1 strip indexes, counting down. For example, with
            // stop index 10, a count of 5 and a strip of 30, it enqueues 13, 12, 11, 10, 9 and 8.
            // With stop index 0 it enqueues 3, 2, 1, 0, 29 and 28.
            for (int i = 0; i < ReadyToStopSymbolCount + 1; ++i)
            {
                int j = (int)m_nStopIndex + (ReadyToStopSymbolCount - 1) - i;

                // One wrap-up only corrects a single strip length below zero. The later -1 wraps
                // to the strip end when j is 0.
                if (j < 0)
                {
                    j += m_lsReelStrip.Count;

                }
                j = (j - 1 + m_lsReelStrip.Count) % m_lsReelStrip.Count;
                m_queStopIndecies.Enqueue(j);
            }
        }

        public void FreeSpinStop(IList<string> llsSymbols)
        {
            // The flag stays set until EnqueueFinalSymbolsForfreeSpin clears it.
            m_bIsFreeSpinStop = true;
            m_llsFreeSpinymbols = llsSymbols;
            base.Stop(0);
        }

        public void FreeSpinQuickStop(IList<string> llsSymbols)
        {
            m_bIsFreeSpinStop = true;
            m_llsFreeSpinymbols = llsSymbols;
            base.QuickStop(0);
        }


        // 为freespin的特殊符号设计的 stop to 符号
        private void EnqueueFinalSymbolsForfreeSpin()
        {
            m_bIsFreeSpinStop = false;
            m_queStopIndecies.Clear();
            // Rows are enqueued from the bottom row up. Each name maps to its first position on
            // the strip, and a name not on the strip maps to 0. With three rows ["A","B","C"], the
            // queue gets C's index, B's index, A's index and then a trailing 0.
            for (int i = Rows - 1; i >= 0; i--)
            {
                string symbol = m_llsFreeSpinymbols[i];
                bool foundSymbol = false;
                for (int j = 0; j < m_lsReelStrip.Count; j++)
                {
                    if (m_lsReelStrip[j] == symbol)
                    {
                        m_queStopIndecies.Enqueue(j);
                        foundSymbol = true;
                        break;
                    }
                }
                if (! foundSymbol)
                {
                    m_queStopIndecies.Enqueue(0);
                }
            }

            // This extra trailing entry makes the queue Rows + 1 long.
            m_queStopIndecies.Enqueue(0);
        }

        private void OnSymbolAdded(object sneder, ReelSymbolEvent e)
        {
            // Every added symbol must be an LPLGAFSymbol, because the result of the cast is used
            // without a null check.
            var lplSymbol = e.symbol as LPLGAFSymbol;
            lplSymbol.IsReadyToStop = m_bIsReadyToStop;
            lplSymbol.IsRespin = IsOnRespin;
        }

    }
}
