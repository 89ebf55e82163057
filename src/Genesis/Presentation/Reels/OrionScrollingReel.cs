/*
 * Extends a scrolling reel so it can slide its symbols by a given number of rows and roll in
 * wilds. SlideUp and SlideDown fill a queue of reel strip indices and set a slide direction.
 * FixedUpdate then moves the symbols each physics step, and each time the travelled distance
 * passes one symbol height plus spacing, it shifts the symbol array by one slot. A symbol is
 * created from the next queued index and forced to WILD. When the queue empties,
 * OnReelSlideComplete is raised. With no slide active, the base reel update runs.
 */
using Genesis.Audio;
using Genesis.Presentation.Symbols;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
    public class OrionScrollingReel : ScrollingReel
    {
        public EventHandler<EventArgs> OnReelSlideComplete;
        /// <summary>
        /// Strip indices still to roll in; a non-empty queue together with the slide status drives
        /// the slide in FixedUpdate.
        /// </summary>
        Queue<int> m_queReelRollingIndecies = new Queue<int>();
        private enum E_SlideStatus { eNone, eSlideUp, eSlideDown }

        /// <summary>
        /// Distance travelled since the last one-slot shift; it is reset to zero at each shift.
        /// </summary>
        float m_fMoveDistance;
               
        private E_SlideStatus eCurrentSlideStatus;

        #region Runtime Method
        void Awake()
        {
            m_queReelRollingIndecies = new Queue<int>();
        }

        public override void Init( List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols )
        {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);
        }

        /// <summary>
        /// Enqueues iMoveCounter + 1 indices from startIdx, wrapping once past the end of the
        /// strip. The first one is dropped, so iMoveCounter symbols roll in. With 30 strip entries,
        /// startIdx 29 and iMoveCounter 2, it enqueues 29, 0 and 1, then keeps 0 and 1.
        /// </summary>
        public void SlideUp(int startIdx, int iMoveCounter)
        {
            m_queReelRollingIndecies.Clear();

            for (int i = 0; i < iMoveCounter + 1; i++)
            {
                int index = (startIdx + i > m_lsReelStrip.Count - 1) ? startIdx + i - m_lsReelStrip.Count : startIdx + i;
                m_queReelRollingIndecies.Enqueue(index);
            }
            m_fMoveDistance = 0f;

            if (iMoveCounter > 0)
            {
                m_queReelRollingIndecies.Dequeue();
                // The symbol at index Rows + 1 becomes WILD before any movement begins.
                SwitchReelSymbol(Rows + 1, "WILD");
                eCurrentSlideStatus = E_SlideStatus.eSlideUp;
                PlaySildeReelMusic();
            }
        }

        /// <summary>
        /// Same queue setup as SlideUp, but startIdx may be below zero here; FixedUpdate wraps such
        /// indices when it dequeues them.
        /// </summary>
        public void SlideDown(int startIdx, int iMoveCounter)
        {
            m_queReelRollingIndecies.Clear();
            for (int i = 0; i < iMoveCounter + 1; i++)
            {
                int index = (startIdx + i > m_lsReelStrip.Count - 1) ? startIdx + i - m_lsReelStrip.Count : startIdx + i;
                m_queReelRollingIndecies.Enqueue(index);
            }
            m_fMoveDistance = 0f;

            if (iMoveCounter > 0)
            {
                m_queReelRollingIndecies.Dequeue();
                // For a downward slide, the symbol at index 0 becomes WILD before any movement
                // begins.
                SwitchReelSymbol(0, "WILD");
                eCurrentSlideStatus = E_SlideStatus.eSlideDown;
                PlaySildeReelMusic();
            }
        }

        void PlaySildeReelMusic()
        {
            AudioManager musicManager = AudioManager.Get();
            if (null != musicManager)
                musicManager.Play("Music.Bonus.SildeReel");
        }

        void OnReelSlideCompleteCallback()
        {
            EventHandler<EventArgs> handler = OnReelSlideComplete;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected override void FixedUpdate()
        {
            // Symbols move fixedDeltaTime * 200 units per physics step. At 0.02 seconds that is 4
            // units, so a symbol height plus spacing of 100 needs 26 steps per shift, because the
            // distance must exceed 100.
            float stepRate = Time.fixedDeltaTime * 200;
            Vector3 speedNudgeVector = new Vector3(0, -stepRate, 0);

            // An empty queue ends any slide, so the switch falls through to the base reel update.
            if (m_queReelRollingIndecies.Count == 0)
            {
                m_fMoveDistance = 0f;
                eCurrentSlideStatus = E_SlideStatus.eNone;
            }

            switch (eCurrentSlideStatus)
            {
                case E_SlideStatus.eSlideDown:
                    {
                        m_fMoveDistance += stepRate;
                        for (int i = 0; i < m_aoSymbols.Length; i++)
                        {
                            Vector3 symbolPos = m_aoSymbols[i].transform.localPosition;

                            // Detect if symbol has reached its final destination. This represents
                            // the symbol snapping into its resting place.
                            if (m_fMoveDistance > (m_fSymbolHeight + symbolSpacing))
                            {
                                m_fMoveDistance = 0f;

                                // Move symbol into pool, so it can be used later.
                                Symbol removedSymbol = m_aoSymbols[m_aoSymbols.Length - 1];
                                // On a downward slide, the last slot leaves the reel. The others
                                // shift one slot toward the end, and the new symbol enters at
                                // index 0.
                                m_aoSymbols[m_aoSymbols.Length - 1] = null;

                                // Notify symbols that they are no longer on the reel.
                                removedSymbol.offReel();

                                // Return to the pool.
                                RecycleSymbol(removedSymbol);

                                // Build new array to push contents back up the reel.
                                Symbol[] newSymbols = new Symbol[m_aoSymbols.Length];
                                for (int z = m_aoSymbols.Length - 2; z >= 0; z--)
                                {
                                    newSymbols[z + 1] = m_aoSymbols[z];
                                    newSymbols[z + 1].gameObject.transform.localPosition = new Vector3(0f, getYOffsetForSymbolIndex(z + 1), 0f);
                                }

                                // Copy new symbols array back into our symbol store.
                                m_aoSymbols = newSymbols;

                                // Create our new symbol, and roll it onto the end of the reel.
                                Symbol newSymbol = null;
                                // An index below zero is wrapped once by adding the strip length.
                                int currentIndex = m_queReelRollingIndecies.Dequeue();
                                if (currentIndex < 0)
                                    currentIndex += m_lsReelStrip.Count;
                                newSymbol = createSymbolForPosition(currentIndex, 0f, getYOffsetForSymbolIndex(0), 100f);

                                newSymbol.onReelStop();
                                m_aoSymbols[0] = newSymbol;

                                // Every rolled-in symbol is forced to WILD, whatever the strip
                                // holds at that index.
                                if (m_aoSymbols[0].SymbolName != "WILD")
                                    SwitchReelSymbol(0, "WILD");

                                // After the last queued index, the slide stops and reports
                                // completion, and the return skips the remaining symbols for this
                                // step.
                                if (m_queReelRollingIndecies.Count == 0)
                                {
                                    eCurrentSlideStatus = E_SlideStatus.eNone;
                                    OnReelSlideCompleteCallback();
                                    return;
                                }
                            }
                            else
                            {
                                // Downward nudge: stepRate is subtracted from y.
                                m_aoSymbols[i].transform.localPosition = symbolPos + speedNudgeVector;
                            }
                        }
                        break;
                    }
                case E_SlideStatus.eSlideUp:
                    {
                        m_fMoveDistance += stepRate;
                        for (int i = 0; i < m_aoSymbols.Length; i++)
                        {
                            Vector3 symbolPos = m_aoSymbols[i].transform.localPosition;

                            // Detect if symbol has reached its final destination. This represents
                            // the symbol snapping into its resting place.
                            if (m_fMoveDistance > (m_fSymbolHeight + symbolSpacing))
                            {
                                m_fMoveDistance = 0f;

                                // Move symbol into pool, so it can be used later.
                                Symbol removedSymbol = m_aoSymbols[0];
                                // On an upward slide, slot 0 leaves the reel. The others shift one
                                // slot toward 0, and the new symbol enters at the last slot.
                                m_aoSymbols[0] = null;

                                // Notify symbols that they are no longer on the reel.
                                removedSymbol.offReel();

                                // Return to the pool.
                                RecycleSymbol(removedSymbol);

                                // Build new array to push contents back up the reel.
                                Symbol[] newSymbols = new Symbol[m_aoSymbols.Length];
                                for (int z = 1; z < m_aoSymbols.Length; z++)
                                {
                                    newSymbols[z - 1] = m_aoSymbols[z];
                                    newSymbols[z - 1].gameObject.transform.localPosition = new Vector3(0f, getYOffsetForSymbolIndex(z - 1), 0f);
                                }

                                // Copy new symbols array back into our symbol store.
                                m_aoSymbols = newSymbols;

                                // Create our new symbol, and roll it onto the end of the reel.
                                Symbol newSymbol = null;
                                int currentIndex = m_queReelRollingIndecies.Dequeue();
                                // An index greater than the strip length is wrapped back by one
                                // strip length.
                                if (currentIndex > m_lsReelStrip.Count)
                                    currentIndex -= m_lsReelStrip.Count;
                                newSymbol = createSymbolForPosition(currentIndex, 0f, getYOffsetForSymbolIndex(m_aoSymbols.Length - 1), 100f);

                                newSymbol.onReelStop();
                                m_aoSymbols[m_aoSymbols.Length - 1] = newSymbol;

                                if (m_aoSymbols[m_aoSymbols.Length - 1].SymbolName != "WILD")
                                    SwitchReelSymbol(m_aoSymbols.Length - 1, "WILD");

                                if (m_queReelRollingIndecies.Count == 0)
                                {
                                    eCurrentSlideStatus = E_SlideStatus.eNone;
                                    OnReelSlideCompleteCallback();
                                    return;
                                }
                            }
                            else
                            {
                                // Subtracting the negative nudge vector moves symbols upward by
                                // stepRate.
                                m_aoSymbols[i].transform.localPosition = symbolPos - speedNudgeVector;
                            }
                        }
                        break;
                    }

                // With no slide in progress, the reel spins and stops through the base logic.
                default:
                    {
                        base.FixedUpdate();
                        break;
                    }
            }
        }
        #endregion
    }
}
