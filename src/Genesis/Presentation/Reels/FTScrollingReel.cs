/*
 * Extends the scrolling reel with two behaviours: stopping on given symbols and cascading. For
 * stops, SetSymbols records one name per row, and enqueueFinalSymbols turns them into the
 * strip-index queue from which scrollDown creates new top symbols. A cascade starts with
 * ProcessCascade or ProcessCoinCascade, which play a removal animation per cleared row and wait
 * for the reel set's CascadeAnimationFinished. ProceedCascade then packs the surviving symbols
 * down, adds new ones above, and switches FixedUpdate to cascadeDown until onCascadeEnd snaps
 * positions and raises OnCascadeDone. The cascade code treats index 0 and the last index of
 * m_aoSymbols as outside the rows, so row r lives at index r + 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using EVDALIX.Games.I0;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Presentation.Reels.Events;


namespace Genesis.Presentation.Reels
{
    public class FTScrollingReel : ScrollingReel
    {
        public enum CascadeState
        {
            eNone,
            eCascading
        };

        /// <summary>
        /// eCascading makes FixedUpdate run cascadeDown instead of base scrolling; ProceedCascade
        /// sets it and onCascadeEnd clears it.
        /// </summary>
        public CascadeState cascadeState = CascadeState.eNone;

        public EventHandler<EventArgs> OnCascadeDone;
        /// <summary>
        /// Maps a symbol's slot index after the cascade to the local y it must fall to. It is
        /// cleared when each cascade starts and read by cascadeDown and onCascadeEnd.
        /// </summary>
        private Dictionary<int, float> destinationCoords = new Dictionary<int, float>();

        /// <summary>
        /// Fall speed in local units per second; with a 0.02 s fixed step a symbol drops 6 units
        /// per step.
        /// </summary>
        private const float precipitationSpeed = 300.0f;

        /// <summary>
        /// Stop symbol names, one per row, sized in Init; through the queue order, index 0 ends up
        /// as the top row.
        /// </summary>
        private string[] overridenSymbols;

        /// <summary>
        /// Rows to clear and replacement names for the cascade in progress, kept from
        /// ProcessCascade until ProceedCascade runs.
        /// </summary>
        private List<int> symbIndexesToRemove;

        private List<string> symbToAdd;

        public override void Init(List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
        {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);
            overridenSymbols = new string[m_nRows];
        }

        /// <summary>
        /// Finishes by calling overrideFinalSymbols, which sets m_queStopIndecies from the names
        /// given to SetSymbols.
        /// </summary>
        protected override void enqueueFinalSymbols()
        {
            // Enqeue the stop symbols in reverse order
            // We will create the symbols in this order
            m_queStopIndecies.Clear();
            for (int i = 0; i < m_nRows+1 ; i++)
            {
                int iSymbol = (int)m_nStopIndex + (m_nRows - 1) - i; // the normal symbols
                if (iSymbol < 0)
                    iSymbol += m_lsReelStrip.Count;
                iSymbol = iSymbol % m_lsReelStrip.Count;
                m_queStopIndecies.Enqueue(iSymbol);
            }
            overrideFinalSymbols();

        }

        /// <summary>
        /// Enqueues strip indices bottom row first by walking the array from last to first, then
        /// adds one index just past the top row's, wrapping at the strip end. For example, top
        /// index 11 on a 12-symbol strip gives 0. IndexOf takes the first matching strip position.
        /// A name not on the strip gives -1, which scrollDown draws as a COIN. If the top row is
        /// such a name, the extra index becomes 0.
        /// </summary>
        private void overrideFinalSymbols()
        {
            Queue<int> rows = new Queue<int>();
            int idx = -1;
            for (int i = overridenSymbols.Length - 1; i >= 0; i-- )
            {
                idx = m_lsReelStrip.IndexOf(overridenSymbols[i]);
                rows.Enqueue(idx);
            }
            rows.Enqueue((idx + 1) % m_lsReelStrip.Count);
            m_queStopIndecies = rows;
        }

        /// overrides the symbols ( + one at the top to start the animation nicely).
        /// They will precede the position where it stopped.
        public void SetSymbols(ReelSymbol[] Symbols)
        {
            // Symbols must have at least as many entries as there are rows, or indexing throws.
            // Only the names are kept; they become strip indices when the stop queue is built.
            for (int i = 0; i < overridenSymbols.Length; i++)
            {
                overridenSymbols[i] = Symbols[i].Symbol;
            }
            
        }

        protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            base.initMasks(fSymbolWidth, fSymbolHeight);
            // After the base sizes the masks, the top mask's y scale is fixed at 160 whatever the
            // symbol size.
            Vector3 p = m_oTopMask.transform.localScale;
            p.y = 160;
            m_oTopMask.transform.localScale = p;
        }

        public void ProcessCascade(List<int> symbIndexesToRemove, List<string> symbToAdd, int column)
        {
            // The lists are kept by reference for ProceedCascade, so the caller should not change
            // them before the cascade proceeds.
            this.symbIndexesToRemove = symbIndexesToRemove;
            this.symbToAdd = symbToAdd;
            destinationCoords.Clear();
            ((FTScrollingReelSet)SlotMachine.ms_oInstance.ReelPlayer.Reels).CascadeAnimationFinished += ProceedCascade;

            // The cell id passed to each burst is column * 3 + row; column 2, row 1 gives 7.
            for (int i = 0; i < symbIndexesToRemove.Count; i++)
            {
                ((FTSymbol)m_aoSymbols[symbIndexesToRemove[i] + 1]).ApplyCascadeAnimation("CascadeBurst", column * 3 + symbIndexesToRemove[i]);
                ((FTScrollingReelSet)SlotMachine.ms_oInstance.ReelPlayer.Reels).cascadeAnimationCounter++;
            }
        }

        /// <summary>
        /// Same flow as ProcessCascade, but each cleared cell plays the COIN animation.
        /// </summary>
        public void ProcessCoinCascade(List<int> symbIndexesToRemove, List<string> symbToAdd, int column)
        {
            this.symbIndexesToRemove = symbIndexesToRemove;
            this.symbToAdd = symbToAdd;
            destinationCoords.Clear();
            ((FTScrollingReelSet)SlotMachine.ms_oInstance.ReelPlayer.Reels).CascadeAnimationFinished += ProceedCascade;

            for (int i = 0; i < symbIndexesToRemove.Count; i++)
            {
                ((FTSymbol)m_aoSymbols[symbIndexesToRemove[i] + 1]).ApplyCascadeAnimation("COIN", column * 3 + symbIndexesToRemove[i]);
                ((FTScrollingReelSet)SlotMachine.ms_oInstance.ReelPlayer.Reels).cascadeAnimationCounter++;
            }
        }

       
        public void ProceedCascade(object sender, EventArgs e)
        {
            ((FTScrollingReelSet)SlotMachine.ms_oInstance.ReelPlayer.Reels).CascadeAnimationFinished -= ProceedCascade;

            // remove all increment by 1 to account for last symbol that's not visible
            for (int i = 0; i < symbIndexesToRemove.Count; i++)
            {
                // Removed symbols are recycled and their slots set to null; these holes drive the
                // packing below.
                RecycleSymbol(m_aoSymbols[symbIndexesToRemove[i]+1]);
                m_aoSymbols[symbIndexesToRemove[i] + 1].Reset();
                m_aoSymbols[symbIndexesToRemove[i] + 1] = null;
            }

            // cascade the current symbols down
            for (int i = m_aoSymbols.Length - 2; i > 0; --i)
            {
                // Walking from the bottom row up, each symbol moves down by the number of holes
                // below it. Each move fills one hole and opens another above, so the count stays
                // right. With rows at indices 1–3 and index 3 removed, index 2 moves to 3 and
                // index 1 moves to 2, which leaves index 1 empty.
                if (m_aoSymbols[i] != null)
                {
                    int nullCount = 0;

                    for (int j = i + 1; j < m_aoSymbols.Length - 1; j++)
                    {
                        if (m_aoSymbols[j] == null)
                        {
                            nullCount++;
                        }
                    }

                    if (nullCount > 0)
                    {
                        // Only the target y is recorded here; the symbol keeps its old position
                        // until cascadeDown moves it.
                        destinationCoords.Add(i + nullCount, getYOffsetForSymbolIndex(i + nullCount));
                        m_aoSymbols[i + nullCount] = m_aoSymbols[i];
                        m_aoSymbols[i] = null;
                    }
                }
            }

            // re add the symbols at the top with corresponding offsets
            int symbIndex = 0;

            // Empty slots, now all at the top, are filled from the bottom up using symbToAdd from
            // its last entry backward. With two empty slots and names [A, B], B goes to index 2
            // and A to index 1. symbToAdd needs at least one name per empty slot, or the index
            // goes negative and throws.
            for (int i = m_aoSymbols.Length - 2; i > 0; --i)
            {
                if (m_aoSymbols[i] == null)
                {
                    string newSym = symbToAdd[symbToAdd.Count - 1 - symbIndex];
                    // The first new symbol starts at index 0's offset, and each later one starts
                    // one slot further up, so they fall as a stacked column.
                    m_aoSymbols[i] = createSymbolForPosition(newSym, 0.0f, getYOffsetForSymbolIndex(-symbIndex), 0.0f);
                    m_aoSymbols[i].onReel();
                    destinationCoords.Add(i, getYOffsetForSymbolIndex(i));
                    ((FTSymbol)m_aoSymbols[i]).Reset();
                    symbIndex++;
                }
            }
            // From here FixedUpdate stops normal scrolling and animates the fall.
            cascadeState = CascadeState.eCascading;
        }

        /// <summary>
        /// While cascading, base FixedUpdate does not run, so normal reel scrolling is suspended
        /// until onCascadeEnd resets the state.
        /// </summary>
        protected override void FixedUpdate()
        {
            switch (cascadeState)
            {
                case CascadeState.eCascading:
                    cascadeDown(Time.fixedDeltaTime);
                    break;
                default:
                    base.FixedUpdate();
                    break;
            }
        }

        /// <summary>
        /// All moving symbols fall at the same speed. As soon as any one reaches or passes its
        /// target, the whole cascade ends, and onCascadeEnd places every moved symbol exactly on
        /// its target.
        /// </summary>
        private void cascadeDown(float deltaTime)
        {

            foreach (KeyValuePair<int, float> pair in destinationCoords)
            {
                Vector3 p = m_aoSymbols[pair.Key].transform.localPosition;
                p.y -= precipitationSpeed * deltaTime;
                if (p.y <= pair.Value)
                {
                    onCascadeEnd();
                    return;
                }
                m_aoSymbols[pair.Key].transform.localPosition = p;
            }
        }

        /// <summary>
        /// Snapping here removes any overshoot or shortfall from the last step. The state is reset
        /// before OnCascadeDone is raised, so a handler may start another cascade.
        /// </summary>
        private void onCascadeEnd()
        {           
            foreach (KeyValuePair<int, float> pair in destinationCoords)
            {
                Vector3 p = m_aoSymbols[pair.Key].transform.localPosition;
                p.y = pair.Value;
                m_aoSymbols[pair.Key].transform.localPosition = p;
            }
            cascadeState = CascadeState.eNone;

            EventHandler<EventArgs> handler = OnCascadeDone;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Accumulates downward travel in m_vTotalOffset. Each time it reaches one symbol size, the
        /// array shifts down one slot: the bottom symbol is removed and recycled, and a new top
        /// symbol is created at index 0.
        /// </summary>
        protected override void scrollDown(float fDeltaTime, Queue<int> queSymbolIndex)
        {

            // These checks help prevent crashes in cases where the user clicks the page to fast,
            // before the reels have a chance to startup
            if ((null == m_aoSymbols) || (m_aoSymbols.Length <= 0))
            {
                return;
            }


            float fMovement = fDeltaTime * ScrollSpeed;


            // Move the symbols
            Vector3 pos = new Vector3(0f, -fMovement, 0f);
            m_vTotalOffset += pos;
            float fDistance = -m_vTotalOffset.y;

            // If we're shifting to the next symbol then do it now
            float fSymbolSize = m_aoSymbols[0].Height + symbolSpacing;

            // Any excess travel carries over. With a symbol size of 100 and 115 travelled, one
            // shift happens and m_vTotalOffset becomes -15.
            if (fDistance >= fSymbolSize)
            {
                // Get the next symbol ready
                m_nIndex--;
                // m_nIndex walks the strip backward and wraps from 0 to the last strip index.
                if (m_nIndex < 0)
                {
                    m_nIndex = m_lsReelStrip.Count - 1;
                }


                // Update the position and reset the total offset
                pos = new Vector3(0f, -(fDistance - fSymbolSize), 0f);
                m_vTotalOffset = new Vector3(0f, -(fDistance - fSymbolSize), 0f);

                if (m_aoSymbols.Length > 1)
                {

                    // The bottom symbol is announced through SymbolRemoved and taken off the reel
                    // before it is recycled.
                    Symbol oBottomSymbol = m_aoSymbols[m_aoSymbols.Length - 1];
                    m_aoSymbols[m_aoSymbols.Length - 1] = null;

                    if (null != SymbolRemoved)
                    {
                        SymbolRemoved(this, new ReelSymbolEvent(oBottomSymbol));
                    }

                    oBottomSymbol.offReel();

                    RecycleSymbol(oBottomSymbol);

                    bool bVisible = true;
                    Symbol oTopSymbol = null;
                    float fStartYOffset = m_fSymbolHeight + symbolSpacing;

                    // Reposition all the symbols
                    if (null != queSymbolIndex)
                    {
                        // On the stop-queue path, shifted symbols are placed exactly on their slot
                        // positions with no carry-over.
                        for (int i = m_aoSymbols.Length - 1; i > 0; i--)
                        {
                            m_aoSymbols[i] = m_aoSymbols[i - 1];
                            float fYPos = getYOffsetForSymbolIndex(i);
                            if(m_queStopIndecies.Count == 0)
                                fStartYOffset += pos.y;
                            m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0.0f, fYPos, 0.0f);
                        }

                        // Create the top symbol
                        int nextSymbol = queSymbolIndex.Dequeue();
                        if (nextSymbol == -1)
                            nextSymbol = -1;
                        else if (nextSymbol < 0)
                            nextSymbol += m_lsReelStrip.Count;

                        // Checked after the dequeue, so the entry just taken is the last one when
                        // the stop queue is now empty.
                        if (m_queStopIndecies.Count == 0) 
                        {// This is the newly generated random symbol;we need to create it under the viewable part
                            oTopSymbol = createSymbolForPosition(nextSymbol, 0.0f, fStartYOffset, 100f);
                            bVisible = false;
                        }
                        else if (nextSymbol == -1) 
                        {
                            string coin = "COIN";
                            oTopSymbol = createSymbolForPosition(coin, 0.0f, fStartYOffset, 0.0f);
                            bVisible = false;
                        }
                        else
                        {
                            oTopSymbol = createSymbolForPosition(nextSymbol, 0.0f, fStartYOffset + pos.y, 100f);
                            bVisible = false;
                        }

                    }
                    else
                    {
                        for (int i = m_aoSymbols.Length - 1; i > 0; i--)
                        {
                            m_aoSymbols[i] = m_aoSymbols[i - 1];
                            m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0.0f, getYOffsetForSymbolIndex(i) + pos.y, 0.0f);
                        }
                        oTopSymbol = createSymbolForPosition((int)m_nIndex, 0.0f, fStartYOffset + pos.y, 100f);
                    }

                    // The free-scroll path hides each new top symbol, while every branch of the
                    // stop-queue path calls Reset on it instead.
                    if (bVisible) { ((FlexibleSymbol)oTopSymbol).Hide(); }
                    else { ((FlexibleSymbol)oTopSymbol).Reset(); }

                    oTopSymbol.onReel();

                    if (null != SymbolAdded)
                    {
                        SymbolAdded(this, new ReelSymbolEvent(oTopSymbol));
                    }
                    // The new symbol takes the top slot only after SymbolAdded has been raised.
                    m_aoSymbols[0] = oTopSymbol;

                }


                m_vTotalOffset = new Vector3(0f, -(fDistance - fSymbolSize), 0f);
            }
            else
            {
                // Simply move the symbols down
                for (int i = 0; i < m_aoSymbols.Length; i++)
                {
                    // Below one symbol of travel only positions move; the array is unchanged.
                    m_aoSymbols[i].transform.localPosition = m_aoSymbols[i].transform.localPosition + pos;
                }
            }
        }

        /// <summary>
        /// The top symbol is hidden before the base spin starts.
        /// </summary>
        override protected void OnReelSpin()
        {
			((FlexibleSymbol)m_aoSymbols[0]).Hide();
            base.OnReelSpin();
        }

        /// <summary>
        /// wasAnticipated is cleared before the base recycle, so the flag is not left set on the
        /// recycled instance.
        /// </summary>
        protected override void RecycleSymbol(Symbol sym)
        {
            ((FTSymbol)sym).wasAnticipated = false;
            base.RecycleSymbol(sym);
        }
    }
}
