/*
 * Drives one reel column as a Unity component: it keeps a window of symbol objects over a strip of
 * symbol names, moves them downward each physics tick, and lands them on a requested strip
 * position. Init builds the window and two masks. Spin, Stop, QuickStop, Slam and their Dev
 * variants only set shared state under a lock. FixedUpdate then moves that state from start delay
 * through scrolling, stop delay and stopping back to idle, raising the spin, ready-to-stop and
 * stop events and sounds. scrollDown moves the symbols; each time they travel one pitch it
 * recycles the bottom symbol and creates a new one at the top, drawing strip indices from a queue
 * while stopping. A separate slide section, advanced by SlideFixUpdate, shifts settled symbols up
 * or down one pitch at a time and replaces each incoming symbol with the one named WILD.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.Util;
using Genesis.Presentation.Reels.Events;
using Genesis.Audio;


namespace Genesis.Presentation.Reels
{
    using Symbols;

    /// <summary>
    /// Keeps m_aoSymbols as Rows + 2 slots: slot 0 is a hidden buffer above the window, slots
    /// 1..Rows are the visible rows, and the last slot is a hidden buffer below; slot n sits at the
    /// Y given by getYOffsetForSymbolIndex(n).
    /// </summary>
    public class ScrollingReel : Reel
    {
        /// <summary>
        /// Only FixedUpdate advances these states; the public commands just choose the next one.
        /// eScrollUp has no work in FixedUpdate, so a reel in that state holds still, while Stop
        /// and Slam still accept it.
        /// </summary>
        public enum ScrollState
        {
            eIdle,
            eStartDelay,
            eScrollUp,
            eScrollDown,
            eStopDelay,
            eStopping,
            eStopped
        }

        /// <summary>
        /// Downward travel in local units per second; scrollDown multiplies it by the fixed
        /// timestep, e.g. 1800 × 0.02 s = 36 units per tick.
        /// </summary>
        public float ScrollSpeed = 1800f;
        private const float mc_fDefaultReelSpeed = 1800f;

        protected const string mc_sDefaultMaskPrefab = "Prefabs/CubeMask";

        /// <summary>
        /// Raised from FixedUpdate when the stop delay ends, or on the next tick after a quick
        /// stop, just before the final strip indices are queued.
        /// </summary>
        public EventHandler<EventArgs> ReelReadyToStop;
        /// <summary>
        /// Seconds counted in fixed timesteps: StartDelay passes between Spin and the first
        /// movement, and StopDelay is extra free scrolling after Stop before landing begins.
        /// </summary>
        public float StartDelay;
        public float StopDelay;
        public string SpinSound;
        public string StopSound;

        public float Acceleration;
        /// <summary>
        /// Added to the symbol height to give the slot pitch used by every position calculation in
        /// this class.
        /// </summary>
        public float symbolSpacing;
        /// <summary>
        /// Symbol pivot in normalised units; initMasks shifts both masks by its distance from (0.5,
        /// 0.5) times the symbol size.
        /// </summary>
        public Vector2 SymbolOrigin;
        /// <summary>
        /// When not zero, replaces the first symbol's own Width and Height as the size used for
        /// slot pitch and masks.
        /// </summary>
        public Vector2 SymbolSizeOverride;

        public GameObject ReelMaskPrefab;
        protected GameObject m_oTopMask;
        protected GameObject m_oBottomMask;
        /// <summary>
        /// Guards the state, timer and stop fields shared by the public commands and FixedUpdate.
        /// </summary>
        private object m_oLock = new object();

        /// <summary>
        /// When null, symbols are instantiated from m_oSymbolPrefabList and destroyed on removal
        /// instead of being pooled.
        /// </summary>
        private SymbolPool m_oPool;
        private SymbolList m_oSymbolPrefabList;
        /// <summary>
        /// Every index stored in this class (m_nIndex, the stop queue, the slide queue) points into
        /// this list of names.
        /// </summary>
        protected List<string> m_lsReelStrip;

        public Symbol[] m_aoSymbols;


        /// <summary>
        /// Strip index that the top visible row shows after stopping; enqueueFinalSymbols reads it.
        /// </summary>
        protected long m_nStopIndex;
        /// <summary>
        /// Downward distance moved since the last symbol step, held as a negative Y; scrollDown
        /// compares its magnitude with one pitch.
        /// </summary>
        protected Vector3 m_vTotalOffset = new Vector3(0, 0, 0);
        // The start of the indecies that displays on the reel
        protected long m_nIndex;

        /// <summary>
        /// Strip indices still to be inserted at the top while stopping, one per pitch travelled;
        /// stopping ends when it is empty.
        /// </summary>
        protected Queue<int> m_queStopIndecies = new Queue<int>();
        /// <summary>
        /// Seconds accumulated in the current delay state; each command that changes state resets
        /// it.
        /// </summary>
        private float m_fSpinTimer;
        private ScrollState m_eState
        {
            get { return m_eScrollState; }
            set { m_eScrollState = value; }
        }

        private ScrollState m_eScrollState = ScrollState.eIdle;
        /// <summary>
        /// Set at the end of Init; until then IsSpinning reports false.
        /// </summary>
        private bool m_bInit;

        /** Accessor for bInit
        */
        public bool Initialized { get { return m_bInit; } }

        /// <summary>
        /// The behaviour receives a new list built from all Rows + 2 slots at this moment, so later
        /// shifts that replace entries in m_aoSymbols do not update that list.
        /// </summary>
        public override T AddBehaviour<T>()
        {
            T oBehaviour = gameObject.AddComponent<T>();
            oBehaviour.OnInit(new List<Symbol>(m_aoSymbols));
            return oBehaviour;
        }

        /// <summary>
        /// Prefab source used by createSymbolForPosition when no pool is set.
        /// </summary>
        public void SetSymbolList(SymbolList syms)
        {
            m_oSymbolPrefabList = syms;
        }

        /// <summary>
        /// When set, symbols are taken from this pool and released back to it instead of being
        /// instantiated and destroyed.
        /// </summary>
        public void SetSymbolPool(SymbolPool pool)
        {
            m_oPool = pool;
        }

        protected int m_nRows;
        /**Accessor for m_nRows.
        */
        public int Rows
        {
            get { return m_nRows; }
        }

        private float m_fSymbolWidth;
        protected float m_fSymbolHeight;

        /** Returns the Y Offset 
         * Takes in an index as a parameter and returns the Y offset of the corresponding index.
        */
        protected float getYOffsetForSymbolIndex(int nIndex)
        {
            // Slot 1 is at Y 0 and each following slot is one pitch lower: with height 200 and
            // spacing 10, slot 0 is at 210, slot 2 at -210 and slot 3 at -420.
            return -(m_fSymbolHeight + symbolSpacing) * (nIndex - 1);
        }

        /// <summary>
        /// Called on a symbol already taken off the reel; callers clear its array slot first.
        /// </summary>
        protected virtual void RecycleSymbol(Symbol sym)
        {
            if (null == m_oPool)
            {
                Destroy(sym.gameObject);
                return;
            }

            m_oPool.ReleaseSymbol(sym);
        }

        /// <summary>
        /// Looks up the name at a strip index, which must already be in 0..Count-1.
        /// </summary>
        protected Symbol createSymbolForPosition(int nReelStripIndex, float fXOffset, float fYOffset, float fZOffset = 100)
        {
            string sSymbol = m_lsReelStrip[ nReelStripIndex ];

            return createSymbolForPosition(sSymbol, fXOffset, fYOffset, fZOffset);
        }

        /// <summary>
        /// Returns null when neither the prefab list nor the pool can supply the name. The default
        /// Z of 100 places new symbols at the hidden-buffer depth.
        /// </summary>
        protected Symbol createSymbolForPosition(string sSymbol, float fXOffset, float fYOffset, float fZOffset = 100)
        {
            Symbol oSymbol = null;
            if (null == m_oPool)
            {
                Symbol prefabSymbol = GetSymbolPrefab(sSymbol);
                if (null == prefabSymbol)
                {
                    return null;
                }
            
                oSymbol = UnityEngine.Object.Instantiate(prefabSymbol);

                oSymbol.transform.localScale = new Vector3(prefabSymbol.transform.localScale.x,
                                                            prefabSymbol.transform.localScale.y,
                                                            prefabSymbol.transform.localScale.z);
            }
            else
            {
                oSymbol = m_oPool.GetSymbolObject(sSymbol);
            }

            if (null == oSymbol)
            {
                return null;
            }

            // Parenting under the reel first lets the next line place the symbol in reel-local
            // space, wherever it was created.
            oSymbol.gameObject.transform.parent = transform;
            oSymbol.transform.localPosition = new Vector3(fXOffset, fYOffset, fZOffset);
            return oSymbol;
        }

        /// <summary>
        /// Builds the window around a starting strip index, wrapping past either end. Worked
        /// example with 20 strip entries, index 18 and 3 rows: the visible slots get 18, 19 and 0,
        /// the top buffer 17, and the bottom buffer 21 - 20 = 1.
        /// </summary>
        public override void Init(List<string> lsSymbolNames,            // all symbols that make up the reel
                                        int nReelIndex,                  // the index on the reel to start displaying from
                                        int nNumVisibleSymbols)          // the number of visible symbols
        {
            m_lsReelStrip = lsSymbolNames;
            m_nIndex = nReelIndex;
            m_nRows = nNumVisibleSymbols;
            // The two extra slots hold the hidden symbols above and below the visible rows.
            m_aoSymbols = new Symbol[m_nRows + 2];

            // j starts at 1 because slot 0 is filled after the loop.
            int j = 1;
            // build the visible symbols from the symbol list
            for (long i = m_nIndex; i < m_nIndex + m_nRows; ++i)
            {
                int nRealIndex = (int)i;
                if (nRealIndex >= m_lsReelStrip.Count)
                {
                    nRealIndex = nRealIndex % m_lsReelStrip.Count;
                }

                // The first row sets the symbol size, so it has to exist before any other offset
                // is computed; it sits at Y 0.
                if (i == m_nIndex)
                {
                    m_aoSymbols[j] = createSymbolForPosition((int)i, 0, 0, 100);
                    if (Vector2.zero != SymbolSizeOverride)
                    {
                        m_fSymbolHeight = SymbolSizeOverride.y;
                        m_fSymbolWidth = SymbolSizeOverride.x;
                    }
                    else
                    {
                        m_fSymbolHeight = m_aoSymbols[j].Height;
                        m_fSymbolWidth = m_aoSymbols[j].Width;
                    }
                }
                else
                {
                    float fYOffset = getYOffsetForSymbolIndex(j);
                    m_aoSymbols[j] = createSymbolForPosition(nRealIndex, 0, fYOffset, 100);
                }

                // Visible rows get Z 40, the masks get 50, and the two buffers stay at 100, so
                // depth separates the three groups.
                m_aoSymbols[j].Reset();
                m_aoSymbols[j].transform.localPosition = new Vector3(m_aoSymbols[j].transform.localPosition.x, m_aoSymbols[j].transform.localPosition.y, 40);
                ++j;
            }

            // A start index of 0 wraps to the last strip entry for the buffer above.
            int nTopIndex = (int)m_nIndex - 1;
            if (nTopIndex < 0)
            {
                nTopIndex += m_lsReelStrip.Count;
            }

            m_aoSymbols[0] = createSymbolForPosition(nTopIndex, 0, (m_fSymbolHeight + symbolSpacing), 100);
            m_aoSymbols[0].Reset();

            int nBottomIndex = (int)m_nIndex + m_nRows;
            if (nBottomIndex >= m_lsReelStrip.Count)
            {
                nBottomIndex -= m_lsReelStrip.Count;
            }

            // The bottom buffer sits one pitch below the last visible row, at -(pitch × Rows).
            m_aoSymbols[j] = createSymbolForPosition(nBottomIndex, 0, -(m_fSymbolHeight + symbolSpacing) * (m_nRows), 100);
            m_aoSymbols[j].Reset();

            initMasks(m_fSymbolWidth, m_fSymbolHeight);
            m_bInit = true;
        }

        /// <summary>
        /// Places two mask objects covering the areas above and below the visible rows; each is one
        /// symbol wide, 3 pitches tall, and at Z 50.
        /// </summary>
        protected virtual void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            // Falls back to the Resources prefab at Prefabs/CubeMask and stores it in
            // ReelMaskPrefab, so later calls reuse it.
            GameObject prefab = null == ReelMaskPrefab ? (GameObject)Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) : ReelMaskPrefab;
            if (null == ReelMaskPrefab)
            {
                ReelMaskPrefab = prefab;
            }

            m_oTopMask = Instantiate(prefab);
            m_oTopMask.layer = gameObject.layer;
            m_oTopMask.name = "ReelTopMask";
            m_oTopMask.transform.parent = gameObject.transform;
            // The top mask's centre is one pitch plus half a symbol above slot 1's position.
            m_oTopMask.transform.localPosition = new Vector3(0, fSymbolHeight + symbolSpacing + (fSymbolHeight / 2), 50);
            // With a pivot of (0.5, 0) the difference is (0, 0.5), so both masks move up by half a
            // symbol height.
            Vector2 vecDiffFromCenter = new Vector2(0.5f, 0.5f) - SymbolOrigin;

            if (Vector2.zero != vecDiffFromCenter)
            {
                m_oTopMask.transform.localPosition += new Vector3(fSymbolWidth * vecDiffFromCenter.x
                                                                , fSymbolHeight * vecDiffFromCenter.y
                                                                , 0);
            }
            m_oTopMask.transform.localScale = new Vector3(fSymbolWidth, 3 * (fSymbolHeight + symbolSpacing));

            m_oBottomMask = Instantiate(prefab);
            m_oBottomMask.layer = gameObject.layer;
            m_oBottomMask.name = "ReelBottomMask";
            m_oBottomMask.transform.parent = gameObject.transform;
            // The bottom mask's centre is half a symbol below the bottom buffer's slot position.
            m_oBottomMask.transform.localPosition = new Vector3(0, -(fSymbolHeight + symbolSpacing) * m_nRows - (fSymbolHeight / 2), 50);
            if (Vector2.zero != vecDiffFromCenter)
            {
                m_oBottomMask.transform.localPosition += new Vector3(fSymbolWidth * vecDiffFromCenter.x
                                                                , fSymbolHeight * vecDiffFromCenter.y
                                                                , 0);
            }
            m_oBottomMask.transform.localScale = new Vector3(fSymbolWidth, 3 * (fSymbolHeight + symbolSpacing));
        }

        private bool m_bSpinning;
        /// <summary>
        /// True from Spin until stopping finishes, and only after Init.
        /// </summary>
        public override bool IsSpinning { get { return m_bInit && m_bSpinning; } }

        /// <summary>
        /// Returns a fresh list of the visible rows only (slots 1..Rows, top to bottom), or null
        /// before Init.
        /// </summary>
        public override IList<Symbol> Symbols
        {
            // Return a list of symbols for the reel

            get
            {
                if (null == m_aoSymbols)
                {
                    return null;
                }

                List<Symbol> lsReturn = new List<Symbol>();
                for( int i = 1; i <= m_nRows; ++i )
                {
                    lsReturn.Add( m_aoSymbols[i] );
                }

                return lsReturn;
            }

        }

        /**     Start the reel spinning on the next update
                This will always apply to the top reel since its 
                the only one that will be moving the reel strip in our game.
        */
        public override void Spin()
        {
            // The timer restarts so StartDelay counts from zero; FixedUpdate then fires the spin
            // sound and event and starts scrolling.
            lock (m_oLock)
            {
                m_fSpinTimer = 0;
                m_eState = ScrollState.eStartDelay;
                m_bSpinning = true;
            }
        }

        private bool m_bDebugSpin = false;
        private IList<string> m_llsDebugSymbols;

        /// <summary>
        /// Stops on named symbols instead of a strip index. It is accepted in any state, including
        /// idle. m_nStopIndex is zeroed because enqueueFinalSymbols reads the names instead.
        /// </summary>
        public override void DevStop(IList<string> llsSymbols)
        {
            lock (m_oLock)
            {
                m_fSpinTimer = 0;
                m_nStopIndex = 0;
                m_queStopIndecies.Clear();
                m_bDebugSpin = true;
                m_llsDebugSymbols = llsSymbols;
                m_eState = ScrollState.eStopDelay;
            }
        }

        private bool m_bQuickStop = false;
        /// <summary>
        /// Works like DevStop, but it is ignored when idle and sets the quick-stop flag, so
        /// FixedUpdate skips the rest of StopDelay on its next tick.
        /// </summary>
        public override void DevQuickStop(IList<string> llsSymbols)
        {
            lock (m_oLock)
            {
                if (ScrollState.eIdle == m_eState)
                {
                    return;
                }

                m_bQuickStop = true;
                m_fSpinTimer = 0;
                m_nStopIndex = 0;
                m_queStopIndecies.Clear();
                m_bDebugSpin = true;
                m_llsDebugSymbols = llsSymbols;
                m_eState = ScrollState.eStopDelay;
            }
        }

        /**     Stops the reel on the specified index.
        //
        //      This can only be applied to the reel at the top's start index
        //      since it's the only one that handles the reel moving.
        */
        public override void Stop(long nStopIndex)
        {
            lock (m_oLock)
            {
                // Stop is accepted only while the reel is already scrolling, so a call during
                // StartDelay is dropped; QuickStop and Slam also accept earlier states.
                if (m_eState == ScrollState.eScrollUp ||
                    m_eState == ScrollState.eScrollDown)
                {
                m_fSpinTimer = 0;
                m_nStopIndex = nStopIndex;
                m_queStopIndecies.Clear();
                m_eState = ScrollState.eStopDelay;
                }
            }
        }

        /// <summary>
        /// Accepted in every state except idle, including eStopping, where it clears the stop queue
        /// and returns to eStopDelay; the flag makes that state go on to landing at the next tick.
        /// </summary>
        public override void QuickStop(long nStopIndex)
        {
            lock (m_oLock)
            {
                if (ScrollState.eIdle == m_eState)
                {
                    return;
                }

                m_bQuickStop = true;
                m_fSpinTimer = 0;
                m_nStopIndex = nStopIndex;
                m_queStopIndecies.Clear();
                m_eState = ScrollState.eStopDelay;
            }
        }

        /// <summary>
        /// Fills the stop queue with Rows + 1 strip indices in the order they enter at the top.
        /// Each new symbol is pushed down one slot per step, so the first index queued ends on the
        /// bottom visible row and the last one ends in the top buffer.
        /// </summary>
        protected virtual void enqueueFinalSymbols()
        {
            m_queStopIndecies.Clear();

            // enqueue the indecies that we'll need to stop ont. The reason we do this is
            // we don't have the same amount of buffer room time to displace every symbol
            // while the reel is stopping and this allows us to do it in specific chunks.

            if (m_bDebugSpin)
            {
                // Walks the requested names from the bottom row up and stores the first strip
                // position holding each name, or 0 when the name is absent; llsSymbols needs at
                // least Rows entries.
                for (int j = m_nRows - 1; j >= 0; --j)
                {
                    string sName = m_llsDebugSymbols[j];

                    bool bFound = false;
                    for (int i = 0; i < m_lsReelStrip.Count; ++i)
                    {
                        if (m_lsReelStrip[i] == sName)
                        {
                            m_queStopIndecies.Enqueue(i);
                            bFound = true;
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        m_queStopIndecies.Enqueue(0);
                    }
                }

                // The extra entry fills the top buffer with strip entry 0. Clearing the flag makes
                // the next stop use m_nStopIndex again.
                m_queStopIndecies.Enqueue(0);
                m_bDebugSpin = false;
            }
            else
            {
                // Worked example with 20 entries, stop index 10 and 3 rows: this queues 12, 11,
                // 10, 9, leaving 10, 11, 12 visible top to bottom and 9 above. With stop index 0
                // the last value is -1, which wraps to 19.
                for (int i = 0; i < m_nRows + 1; i++)
                {
                    int nPeekIndex = (int)m_nStopIndex + (m_nRows - 1) - i;
                    if (nPeekIndex < 0)
                    {
                        nPeekIndex += m_lsReelStrip.Count;
                    }

                    // The modulo handles values past the end, e.g. stop index 19 with 3 rows gives
                    // 21, which becomes 1.
                    nPeekIndex = nPeekIndex % m_lsReelStrip.Count;
                    m_queStopIndecies.Enqueue(nPeekIndex);
                }
            }
        }

        /// <summary>
        /// Skips the stop delay: from start delay, scrolling or stop delay it queues the final
        /// indices at once and goes straight to eStopping. After a slam during StartDelay, the reel
        /// lands without the spin sound, ReelSpin or ReelReadyToStop having fired.
        /// </summary>
        public override void Slam(long nStopIndex)
        {
            lock (m_oLock)
            {
                if (m_eState == ScrollState.eStartDelay ||
                    m_eState == ScrollState.eScrollDown ||
                    m_eState == ScrollState.eScrollUp ||
                    m_eState == ScrollState.eStopDelay)
                {
                m_nStopIndex = nStopIndex;
                enqueueFinalSymbols();
                m_eState = ScrollState.eStopping;
                }
            }
        }

        /// <summary>
        /// Works like Slam, but lands on the given names through the debug path of
        /// enqueueFinalSymbols.
        /// </summary>
        public override void DevSlam(IList<string> llsSymbols)
        {
            lock (m_oLock)
            {
                if (m_eState == ScrollState.eStartDelay ||
                        m_eState == ScrollState.eScrollDown ||
                        m_eState == ScrollState.eScrollUp ||
                        m_eState == ScrollState.eStopDelay)
                {
                    m_fSpinTimer = 0f;
                    m_nStopIndex = 0;
                    m_bDebugSpin = true;
                    m_llsDebugSymbols = llsSymbols;
                    enqueueFinalSymbols();
                    m_eState = ScrollState.eStopping;
                }
            }
        }

        /// <summary>
        /// Returns null when no prefab list has been set.
        /// </summary>
        public override Symbol GetSymbolPrefab(string sSymbol)
        {
            if (null == m_oSymbolPrefabList)
            {
              return null;
            }

            return m_oSymbolPrefabList.GetSymbol(sSymbol);
        }

        /// <summary>
        /// Free-spinning form: with no queue, each new top symbol comes from m_nIndex.
        /// </summary>
        protected void scrollDown(float fDeltaTime)
        {
            scrollDown(fDeltaTime, null);
        }

        /// <summary>
        /// Moves the window down by one tick of ScrollSpeed. Below one pitch of total travel, every
        /// symbol just moves. Once travel reaches a pitch, the bottom symbol is dropped, the rest
        /// shift one slot down, a new symbol enters slot 0, and the leftover distance is carried
        /// into the next tick.
        /// </summary>
        protected virtual void scrollDown(float fDeltaTime, Queue<int> queSymbolIndex)
        {
            if (null == m_aoSymbols || m_aoSymbols.Length <= 0)
            {
                return;
            }

            float fAmountToMove = fDeltaTime * ScrollSpeed;
            Vector3 moveAmount = new Vector3(0, -fAmountToMove, 0);

            // get the total offset so we can do clean transitions when switching out
            // symbols.
            m_vTotalOffset += moveAmount;
            // Positive distance travelled since the last step.
            float fTotalOffsety = -m_vTotalOffset.y;
            // The step threshold uses slot 0's own Height, while slot positions use
            // m_fSymbolHeight, so the two can differ when SymbolSizeOverride is set.
            float fSpinHeight = m_aoSymbols[0].Height + symbolSpacing;

            if (fTotalOffsety >= fSpinHeight)
            {
                // We need to move the index up always since we're moving 
                // the reel down. We need the top symbol on the reel to be 
                // the same as the index so when we stop it will be set correctly
                m_nIndex--;
                // As it counts down, m_nIndex wraps from 0 to the last strip entry.
                if (m_nIndex < 0)
                {
                    m_nIndex = m_lsReelStrip.Count - 1;
                }

                // Keeps only the overshoot: travel of 216 against a pitch of 210 leaves 6.
                moveAmount = new Vector3(0, -(fTotalOffsety - fSpinHeight), 0);
                m_vTotalOffset = new Vector3(0, -(fTotalOffsety - fSpinHeight), 0);

                if (m_aoSymbols.Length > 1)
                {
                    // take the last symbol and dump it
                    Symbol oSymbol = m_aoSymbols[m_aoSymbols.Length - 1];
                    // Remove it from the table.
                    m_aoSymbols[m_aoSymbols.Length - 1] = null;

                    // Removal is announced before offReel and recycling, so listeners still see
                    // the symbol as it was on the reel.
                    EventHandler<ReelSymbolEvent> evtRemove = SymbolRemoved;
                    if (null != evtRemove)
                    {
                        evtRemove(this, new ReelSymbolEvent(oSymbol));
                    }

                    // disable the symbol and return it to the pool
                    oSymbol.offReel();    
                    RecycleSymbol(oSymbol);

                    // Create a new symbol and get its height
                    Symbol newSymbol = null;

                    // Spawn height for slot 0, one pitch above slot 1.
                    float fHeightOffset = m_fSymbolHeight + symbolSpacing;

                    // There are two different ways to do the shifting.
                    // Either we move it one frame at a time and move the symbols into 
                    // a position that matches the position of index or
                    // we move it per item and move a specific height offset.
                    // because the movement isn't always the same, there are a couple 
                    // things to account for.


                    if (null != queSymbolIndex)//the stopping case.   if we want to animate the end.
                    {
                        // Now shift the rest of the symbols down one
                        for (int j = m_aoSymbols.Length - 1; j > 0; j--)
                        {
                            // In the stopping path, every shifted symbol snaps exactly to its slot
                            // position at Z 0, without the overshoot.
                            m_aoSymbols[j] = m_aoSymbols[j - 1];
                            float fParentYOffset = getYOffsetForSymbolIndex(j);

                            // If this is the last symbol or the second to last symbol
                            // then we need to account for the last symbol when setting the 
                            // position. This is because when building a symbol this way,
                            // it's moving the symbols with the move amount along with 
                            // the general Y offsets. that means we need to account
                            // for that. We only need to account for the fYOffset though
                            // because it'll already be accounted for with the fHeight
                            // offset if we're not at the index that holds the rest 
                            // of the ones we want to update.
                            if (m_queStopIndecies.Count == 0)
                            {
                                // Reads the member queue, not the parameter, and adds the tick's
                                // movement once for every slot shifted whenever that queue is
                                // empty at this point.
                                fHeightOffset += moveAmount.y;
                            }

                            m_aoSymbols[j].gameObject.transform.localPosition = new Vector3(0, fParentYOffset, 0);
                        }

                        // Get index to use
                        int nNewSymIndex = queSymbolIndex.Dequeue();
                        if (nNewSymIndex < 0)
                        {
                            nNewSymIndex += m_lsReelStrip.Count;
                        }

                        // Create the new symbol and send its spawn height.
                        // The last one is set to the top so its y offset 
                        // needs adjusted by the movement. 
                        if (m_queStopIndecies.Count == 0)
                        {
                            newSymbol = createSymbolForPosition(nNewSymIndex, 0, fHeightOffset, 100);
                        }
                        else
                        {
                            newSymbol = createSymbolForPosition(nNewSymIndex, 0, (fHeightOffset + moveAmount.y), 100);
                        }
                    }
                    else
                    {
                        // Now shift the rest of the symbols down one
                        for (int j = m_aoSymbols.Length - 1; j > 0; j--)
                        {
                            m_aoSymbols[j] = m_aoSymbols[j - 1];
                            // The free-spinning path keeps the overshoot on every shifted symbol
                            // so the motion stays continuous; these symbols also get Z 0.
                            m_aoSymbols[j].gameObject.transform.localPosition = new Vector3(0, getYOffsetForSymbolIndex(j) + moveAmount.y, 0);
                        }

                        // Uses m_nIndex after the decrement above.
                        newSymbol = createSymbolForPosition((int)m_nIndex, 0, fHeightOffset + moveAmount.y, 100);
                    }

                    // set it to normal state
                    newSymbol.onReel();

                    // SymbolAdded is raised after onReel, reusing the same local handler variable.
                    evtRemove = SymbolAdded;
                    if (null != evtRemove)
                    {
                        evtRemove(this, new ReelSymbolEvent(newSymbol));
                    }

                    // set it to the top symbol
                    m_aoSymbols[0] = newSymbol;
                }

                m_vTotalOffset = new Vector3(0, -(fTotalOffsety - fSpinHeight), 0);
                 
            }
            else
            {

                // move the symbols
                for (int i = 0; i < m_aoSymbols.Length; ++i)
                {
                    // Below one pitch, every slot, buffers included, moves by the same amount; all
                    // slots must be non-null here.
                    m_aoSymbols[i].transform.localPosition = m_aoSymbols[i].transform.localPosition + moveAmount;
                }
            }
        }

        /// <summary>
        /// nSymbolIndex counts visible rows from 0, so row r maps to slot r + 1; indices past the
        /// bottom buffer are ignored.
        /// </summary>
        public override void StopHighlight(int nSymbolIndex)
        {
            if (null == m_aoSymbols || nSymbolIndex + 1 >= m_aoSymbols.Length)
            {
                return;
            }
            m_aoSymbols[nSymbolIndex + 1].Stop();
        }

        /// <summary>
        /// Uses the same row-to-slot mapping as StopHighlight; bLoop is passed through to the
        /// symbol.
        /// </summary>
        public override void PlayHighlight(int nSymbolIndex, bool bLoop)
        {
            if( null == m_aoSymbols || nSymbolIndex + 1 >= m_aoSymbols.Length )
            {
                return;
            }
            m_aoSymbols[nSymbolIndex + 1].Play(bLoop);
        }

        /// <summary>
        /// Takes a raw slot index, not a row: 0 is the top buffer and 1 is the first visible row.
        /// </summary>
        public override void HideReelSymbol(int nSymbolIndex)
        {
            if (m_aoSymbols[nSymbolIndex] != null)
            {
                m_aoSymbols[nSymbolIndex].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Switch reel symbol with given symbol
        /// </summary>
        /// <param name="nSymbolIndex">reel symbol index</param>
        public override void SwitchReelSymbol(int nSymbolIndex, string strSymbols)
        {
            // Also takes a raw slot index; the new symbol keeps the old one's X and Y but gets Z
            // 0.
            if (null == m_aoSymbols || nSymbolIndex >= m_aoSymbols.Length)
            {
                return;
            }

            Symbol otmp = m_aoSymbols[nSymbolIndex];
            m_aoSymbols[nSymbolIndex] = null;

            Vector3 vecPos = otmp.transform.localPosition;
            otmp.offReel();
            RecycleSymbol(otmp);

            Symbol newSymbol = null;
            int nSymbolId = 0;
            // Uses the first strip entry with that name; if none matches, strip entry 0 is used.
            for (int i = 0; i < m_lsReelStrip.Count; ++i)
            {
                if (m_lsReelStrip[i].Equals(strSymbols))
                {
                    nSymbolId = i;
                    break;
                }
            }

            // Create the new symbol and send its spawn height.
            newSymbol = createSymbolForPosition(nSymbolId, vecPos.x, vecPos.y, 0);
            newSymbol.onReelStop();
            m_aoSymbols[nSymbolIndex] = newSymbol;
        }

        /// <summary>
        /// Does nothing without an audio manager or a spin sound name, and starts the sound only if
        /// it is not already playing, so reels sharing one manager do not layer it.
        /// </summary>
        protected virtual void OnReelSpin()
        {
            AudioManager oAudioManager = AudioManager.Get();
            if (null == oAudioManager)
            {
                return;
            }

            if (!string.IsNullOrEmpty(SpinSound))
            {
                if (!oAudioManager.IsPlaying(SpinSound))
                {
                    oAudioManager.Play(SpinSound);
                }
            }
        }

        /// <summary>
        /// Plays the stop sound each time with no playing check, so every reel that stops triggers
        /// it.
        /// </summary>
        protected virtual void OnReelStop()
        {
            AudioManager oAudioManager = AudioManager.Get();
            if (null == oAudioManager)
            {
                return;
            }

            if (!string.IsNullOrEmpty(StopSound))
            {
                oAudioManager.Play(StopSound);
            }
        }
        /// <summary>
        /// Hide the extra symbols outside the reel mask area.
        /// </summary>
        protected virtual void HideExtraSymbols()
        {
            // Z 100 moves the two buffer symbols back to their depth behind the masks at 50.
            m_aoSymbols[0].transform.localPosition = new Vector3(m_aoSymbols[0].transform.localPosition.x,
                                                                 m_aoSymbols[0].transform.localPosition.y,
                                                                 100);
            m_aoSymbols[m_aoSymbols.Length - 1].transform.localPosition = new Vector3(m_aoSymbols[m_aoSymbols.Length - 1].transform.localPosition.x,
                                                                                      m_aoSymbols[m_aoSymbols.Length - 1].transform.localPosition.y,
                                                                                      100);
        }

        /// <summary>
        /// Advances the scroll state once per physics tick under the lock, so a command issued
        /// between ticks takes effect on the next one; the early returns inside leave the state
        /// unchanged.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            lock (m_oLock)
            {
                switch (m_eState)
                {
                    case ScrollState.eIdle:
                        {
                            break;
                        }
                    case ScrollState.eScrollDown:
                        {
                            scrollDown(Time.fixedDeltaTime);
                            break;
                        }
                    case ScrollState.eScrollUp:
                        {
                            break;
                        }
                    case ScrollState.eStartDelay:
                        {
                            // With StartDelay 0.5 and a 0.02 s step the reel waits about 25 ticks;
                            // the tick that passes the delay only fires the sound and event, and
                            // scrolling starts on the next one.
                            m_fSpinTimer += Time.fixedDeltaTime;
                            if (m_fSpinTimer < StartDelay)
                            {
                                return;
                            }

                            OnReelSpin();
                            EventHandler<ReelSpinEvent> evtSpinReel = ReelSpin;
                            if (null != evtSpinReel)
                            {
                                evtSpinReel(this, new ReelSpinEvent());
                            }

                            m_eState = ScrollState.eScrollDown;
                            break;
                        }
                    case ScrollState.eStopDelay:
                        {
                            m_fSpinTimer += Time.fixedDeltaTime;
                            // The reel keeps free-spinning during the delay; a quick stop goes
                            // straight to landing on this tick.
                            if (m_fSpinTimer < StopDelay && !m_bQuickStop)
                            {
                                scrollDown(Time.fixedDeltaTime);
                                return;
                            }

                            var listnerfixproim = ReelReadyToStop;
                            if (null != listnerfixproim)
                            {
                                listnerfixproim(this, EventArgs.Empty);
                            }

                            // Queuing happens only here and in the slam paths, so it uses the stop
                            // index set by the last command.
                            enqueueFinalSymbols();
                            m_eState = ScrollState.eStopping;
                            break;
                        }
                    case ScrollState.eStopping:
                        {
                            // Landing continues at full ScrollSpeed until every queued index has
                            // entered; the check comes after the scroll, so the last insert
                            // happens before the reel goes idle.
                            scrollDown(Time.fixedDeltaTime, m_queStopIndecies);
                            if (m_queStopIndecies.Count == 0)
                            {
                                m_eState = ScrollState.eIdle;
                                m_bSpinning = false;
                                OnReelStop();
                                EventHandler<ReelStopEvent> evtStopReel = ReelStop;
                                if (null != evtStopReel)
                                {
                                    evtStopReel(this, new ReelStopEvent());
                                }

                                // Clearing the flag here gives the next Stop its full delay again.
                                m_bQuickStop = false;

                            }

                            break;
                        }
                }
            }
        }

        #region Slide Scrolling Operation
        protected enum E_SlideStatus
        {
            eNone = 0,
            eSlideUp,
            eSlideDown
        };

        /// <summary>
        /// Raised when the last queued slide step finishes.
        /// </summary>
        public EventHandler<EventArgs> OnReelSlideComplete;
        /// <summary>
        /// Empty by default; PlaySildeReelMusic passes it on as it is.
        /// </summary>
        protected string strSlideSoundSfx = string.Empty;

        protected float m_fSlideTotalAmount;            // Total amount that the symbols shift up.
        protected E_SlideStatus m_eSlideState;
        /// <summary>
        /// Strip indices still to enter during a slide; the first entry is dequeued and discarded
        /// when the slide starts.
        /// </summary>
        protected Queue<int> m_oSlideSymbols = new Queue<int>();
        /// <summary>
        /// Starts a slide that moves symbols up by iMoveCounter pitches, entering at the bottom
        /// buffer. Worked example with 20 entries, startIdx 18 and 3 moves: it queues 18, 19, 0, 1,
        /// discards 18, and the remaining three enter one per pitch.
        /// </summary>
        public virtual void SlideUp(int startIdx, int iMoveCounter)
        {
            PushSymbolsBack();
            // A negative start has one less than the strip length added: -2 with 20 entries
            // becomes 17.
            if (startIdx < 0)
            {
                startIdx += m_lsReelStrip.Count - 1;
            }

            m_oSlideSymbols.Clear();
            for (int i = 0; i < iMoveCounter + 1; i++)
            {
                m_oSlideSymbols.Enqueue(startIdx + i > m_lsReelStrip.Count - 1 ? startIdx + i - m_lsReelStrip.Count : startIdx + i);
            }

            m_fSlideTotalAmount = 0f;
            // With zero moves nothing starts moving, and one entry stays in the queue.
            if (iMoveCounter > 0)
            {
                int tempSymbolIdx = m_oSlideSymbols.Dequeue();
                // The bottom buffer is swapped for WILD before it slides into view.
                SwitchReelSymbol(Rows + 1, "WILD");
                m_eSlideState = E_SlideStatus.eSlideUp;
                PlaySildeReelMusic();        // Play Slide Reel Music
            }
        }

        /// <summary>
        /// Mirrors SlideUp: symbols move down and enter at the top buffer, which is swapped for
        /// WILD first. A start beyond the strip length has one less than the length removed, so 22
        /// with 20 entries becomes 3.
        /// </summary>
        public virtual void SlideDown(int startIdx, int iMoveCounter)
        {
            PushSymbolsBack();
            if (startIdx > m_lsReelStrip.Count)
            {
                startIdx -= m_lsReelStrip.Count - 1;
            }

            m_oSlideSymbols.Clear();
            for (int i = 0; i < iMoveCounter + 1; i++)
            {
                m_oSlideSymbols.Enqueue(startIdx + i > m_lsReelStrip.Count - 1 ? startIdx + i - m_lsReelStrip.Count : startIdx + i);
            }

            m_fSlideTotalAmount = 0f;
            if (iMoveCounter > 0)
            {
                int tempSymbolIdx = m_oSlideSymbols.Dequeue();
                SwitchReelSymbol(0, "WILD");
                m_eSlideState = E_SlideStatus.eSlideDown;
                PlaySildeReelMusic();        // Play Slide Reel Music
            }
        }

        /// <summary>
        /// Push all symbols back to 100f
        /// </summary>
        protected virtual void PushSymbolsBack()
        {
            // Sets every slot, buffers included, to Z 100 before sliding; slide steps keep that
            // depth.
            for (int j = 0; j < m_aoSymbols.Length; j++)
            {
                m_aoSymbols[j].gameObject.transform.localPosition = new Vector3(m_aoSymbols[j].gameObject.transform.localPosition.x,
                                                                                m_aoSymbols[j].gameObject.transform.localPosition.y,
                                                                                100);
            }
        }

        /// <summary>
        /// Plays strSlideSoundSfx whenever an audio manager exists, without checking the name.
        /// </summary>
        protected virtual void PlaySildeReelMusic()
        {
            AudioManager oAudioManager = AudioManager.Get();

            if (null != oAudioManager)
            {
                oAudioManager.Play(strSlideSoundSfx);
            }
        }
        
        protected virtual void OnReelSlideCompleteCallback()
        {
            EventHandler<EventArgs> evtReelSlideComplete = OnReelSlideComplete;
            if (null != evtReelSlideComplete)
            {
                evtReelSlideComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Advances an active slide by one physics tick at a fixed 200 units per second (4 units at
        /// 0.02 s). It returns true while a slide runs and false otherwise; an empty queue ends any
        /// slide before it moves.
        /// </summary>
        protected virtual bool SlideFixUpdate()
        {
            float fAmountToMove = Time.fixedDeltaTime * 200f;
            Vector3 moveAmount = new Vector3(0, -fAmountToMove, 0);

            if (m_oSlideSymbols.Count == 0)
            {
                m_fSlideTotalAmount = 0f;
                m_eSlideState = E_SlideStatus.eNone;
            }

            switch (m_eSlideState)
            {
                case E_SlideStatus.eSlideDown:
                    m_fSlideTotalAmount += fAmountToMove;

                    // The threshold is tested inside the loop, so on the crossing tick the first
                    // pass shifts the whole array and resets the total, and later passes move the
                    // slots of the new array by one tick.
                    for (int j = 0; j < m_aoSymbols.Length; ++j)
                    {
                        Vector3 vecPos = m_aoSymbols[j].transform.localPosition;

                        if (m_fSlideTotalAmount > m_fSymbolHeight + symbolSpacing)
                        {
                            m_fSlideTotalAmount = 0;

                            // take the last symbol and dump it
                            Symbol oSymbol = m_aoSymbols[m_aoSymbols.Length - 1];
                            // Remove it from the table.
                            m_aoSymbols[m_aoSymbols.Length - 1] = null;
                            oSymbol.offReel();
                            RecycleSymbol(oSymbol);

                            // Shifted symbols snap to their new slots at Z 100, dropping any
                            // partial slide distance.
                            Symbol[] newSymbols = new Symbol[m_aoSymbols.Length];
                            for (int i = m_aoSymbols.Length - 2; i >= 0; i--)
                            {
                                newSymbols[i+1] = m_aoSymbols[i];
                                newSymbols[i+1].gameObject.transform.localPosition = new Vector3(0, getYOffsetForSymbolIndex(i + 1), 100);
                            }

                            int nNewSymIndex = m_oSlideSymbols.Dequeue();
                            if (nNewSymIndex < 0)
                            {
                                nNewSymIndex += m_lsReelStrip.Count;
                            }

                            newSymbols[0] = createSymbolForPosition(nNewSymIndex, 0f, getYOffsetForSymbolIndex(0), 100);
                            newSymbols[0].onReelStop();
                            m_aoSymbols = newSymbols;

                            // Every symbol that slides in at the top is forced to WILD, replaced
                            // in place when its strip entry differs.
                            if (m_aoSymbols[0].SymbolName != "WILD")
                                SwitchReelSymbol(0, "WILD");

                            // The last step puts the buffers back at the hidden depth and then
                            // raises OnReelSlideComplete.
                            if (m_oSlideSymbols.Count == 0)
                            {
                                m_eSlideState = E_SlideStatus.eNone;
                                HideExtraSymbols();

                                OnReelSlideCompleteCallback();
                            }
                        }
                        else
                        {
                            // moveAmount is negative in Y, so adding it moves symbols down; the
                            // slide-up case subtracts it.
                            Vector3 transform = vecPos + moveAmount;
                            m_aoSymbols[j].transform.localPosition = new Vector3(transform.x, transform.y, 100);
                        }
                    }
                    return true;
                case E_SlideStatus.eSlideUp:
                    m_fSlideTotalAmount += fAmountToMove;

                    for (int j = 0; j < m_aoSymbols.Length; ++j)
                    {
                        Vector3 vecPos = m_aoSymbols[j].transform.localPosition;

                        if (m_fSlideTotalAmount > m_fSymbolHeight + symbolSpacing)
                        {
                            m_fSlideTotalAmount = 0;

                            // take the first symbol and dump it
                            Symbol oSymbol = m_aoSymbols[0];
                            // Remove it from the table.
                            m_aoSymbols[0] = null;
                            oSymbol.offReel();
                            RecycleSymbol(oSymbol);

                            Symbol[] newSymbols = new Symbol[m_aoSymbols.Length];
                            for (int i = 1; i < m_aoSymbols.Length; i++)
                            {
                                newSymbols[i-1] = m_aoSymbols[i];
                                newSymbols[i-1].gameObject.transform.localPosition = new Vector3(0, getYOffsetForSymbolIndex(i -1), 100);
                            }

                            int nNewSymIndex = m_oSlideSymbols.Dequeue();
                            // Only values greater than the strip length are wrapped here; SlideUp
                            // already wraps while queuing.
                            if (nNewSymIndex > m_lsReelStrip.Count)
                            {
                                nNewSymIndex -= m_lsReelStrip.Count;
                            }

                            // The incoming symbol takes the bottom buffer slot and, as at the top
                            // in the other direction, is forced to WILD just below.
                            newSymbols[m_aoSymbols.Length - 1] = createSymbolForPosition(nNewSymIndex, 0f, getYOffsetForSymbolIndex(m_aoSymbols.Length - 1), 100);
                            newSymbols[m_aoSymbols.Length - 1].onReelStop();
                            m_aoSymbols = newSymbols;

                            if (m_aoSymbols[m_aoSymbols.Length - 1].SymbolName != "WILD")
                                SwitchReelSymbol(m_aoSymbols.Length - 1, "WILD");

                            if (m_oSlideSymbols.Count == 0)
                            {
                                m_eSlideState = E_SlideStatus.eNone;
                                HideExtraSymbols();

                                OnReelSlideCompleteCallback();
                            }
                        }
                        else
                        {
                            Vector3 transform = vecPos - moveAmount;
                            m_aoSymbols[j].transform.localPosition = new Vector3(transform.x, transform.y, 100);
                        }
                    }
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
