/*
 * Scrolling slot reel with bonus symbol states, a movable top mask, forced landing symbols and
 * stacked wilds. SetSymbols records one symbol name per row. enqueueFinalSymbols turns these names
 * into the strip indices that scrollDown dequeues for the last symbols added, so the reel stops on
 * those names. SetStackWild arms a one-shot BringStack on the symbol added when the queue shrinks
 * to a given length. ToggleAnticipation and UpdateTopMaskBeforeReelsSpin move the top mask forward
 * to Z -50, and OnReelStop or the slide-complete callback moves it back to Z 50.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Symbols.Flexible;

namespace Genesis.Presentation.Reels
{
    public class CTCScrollingReel : ScrollingReel
    {
        /// <summary>
        /// Raised from OnReelStop after the scatter check and before the base stop handling. When
        /// nothing is subscribed, ShowScatter is skipped as well.
        /// </summary>
        public EventHandler<EventArgs> OnCTCReelStop;

        /// <summary>
        /// One symbol name per row, filled by SetSymbols. overrideFinalSymbols reads it from the
        /// last row to the first to build the landing queue.
        /// </summary>
        private string[] overridenSymbols;
        /// <summary>
        /// With StackWild set, BringStack runs on the new top symbol when exactly LastWildPos + 1
        /// indices remain queued after a dequeue.
        /// </summary>
        private int         LastWildPos;
        private bool        StackScrollDown = true;
        /// <summary>
        /// One-shot flag: SetStackWild sets it, and ToggleBonus or the BringStack call in
        /// scrollDown clears it.
        /// </summary>
        private bool        StackWild = false;
        protected bool      m_bBonus;

        /// <summary>
        /// True while the top mask sits forward at Z -50; every move back to Z 50 clears it.
        /// </summary>
        private bool        bMaskMoved = false;

        /// <summary>
        /// Set by SetStackWild. It stops OnReelStop from moving the mask back, so
        /// OnReelSlideCompleteCallback does it instead and clears this flag.
        /// </summary>
        private bool        withStack = false;
        private bool        bAnticipation = false;

        /// <summary>
        /// Height of one symbol of the reel.
        /// </summary>
        private float Height { get { return m_fSymbolHeight; } }

        public override void Init(List<String> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
        {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);

            m_bBonus = false;

            // Sized from m_nRows after base.Init, so there is one name slot per row.
            overridenSymbols = new string[m_nRows];

            strSlideSoundSfx = "Music.Bonus.SildeReel";
            // Applies the bonus state to each matching symbol as it enters the reel, so symbols
            // added after ToggleBonus follow the new setting.
            SymbolAdded += OnSymbolAdded;
        }

        protected void OnSymbolAdded(object sender, ReelSymbolEvent e)
        {
            // Symbols that are not CTCSymbol are ignored. Among CTCSymbols, only PIC1 to PIC4 and
            // CROSSWALK receive SetBonus.
            if(null == e.symbol as CTCSymbol)
                return;

            CTCSymbol s = e.symbol as CTCSymbol;
            if (s.SymbolKey == "PIC1" || s.SymbolKey == "PIC2" || s.SymbolKey == "PIC3" || s.SymbolKey == "PIC4" || s.SymbolKey == "CROSSWALK")
            {
                s.SetBonus(m_bBonus);
            }
        }

        public void ToggleBonus(bool bEnable)
        {
            m_bBonus = bEnable;
            // Changing the bonus state also cancels any pending stacked wild.
            StackWild = false;
        }

        public void ToggleAnticipation()
        {
            bAnticipation = true;

            // The zero factor cancels the row term, so Y is 90 + SymbolSizeOverride.y, 7 above the
            // resting 83, and Z moves forward to -50.
            m_oTopMask.transform.localPosition = new Vector3(SymbolSizeOverride.x/2.0f, 0*(Height + symbolSpacing) * (m_nRows - 2) + 90 + SymbolSizeOverride.y, -50f);
            bMaskMoved = true;
        }

        public void UpdateTopMaskBeforeReelsSpin()
        {
            // In bonus the mask is moved forward before every spin. Outside bonus it is moved back
            // only if an earlier call moved it forward.
            if (m_bBonus)
            {
                m_oTopMask.transform.localPosition = new Vector3(SymbolSizeOverride.x/2.0f, 0*(Height + symbolSpacing) * (m_nRows - 2) + 83 + SymbolSizeOverride.y, -50f);
                bMaskMoved = true;
            }
            else
            {
              if (bMaskMoved)
              {
                  m_oTopMask.transform.localPosition = new Vector3(SymbolSizeOverride.x/2.0f, 0 * (Height + symbolSpacing) * (m_nRows - 2) + 83 + SymbolSizeOverride.y, 50f);
                  bMaskMoved = false;
              }
            }
        }

        protected override void OnReelStop()
        {
            if (bMaskMoved)
            {
                // With a stacked wild pending, the mask stays forward until the slide completes.
                if (!withStack)
                {
                    m_oTopMask.transform.localPosition = new Vector3(SymbolSizeOverride.x / 2.0f, 0 * (Height + symbolSpacing) * (m_nRows - 2) + 83 + SymbolSizeOverride.y, 50f);
                    bMaskMoved = false;
                    bAnticipation = false;
                }
            }
            // Runs even when the mask was not moved, so anticipation always ends at the stop.
            bAnticipation = false;
            if (null != OnCTCReelStop)
            {
                // The CROSSWALK animation and sound start just before listeners are told the reel
                // stopped.
                ShowScatter();
                OnCTCReelStop(this, EventArgs.Empty);
            }

            base.OnReelStop();
        }

        protected override void OnReelSlideCompleteCallback()
        {
            // Acts only when the mask is forward; it then also clears withStack, so the next
            // OnReelStop moves the mask back itself.
            if (bMaskMoved)
            {
                bMaskMoved = false;
                withStack = false;
                m_oTopMask.transform.localPosition = new Vector3(SymbolSizeOverride.x / 2.0f, 0 * (Height + symbolSpacing) * (m_nRows - 2) + 83 + SymbolSizeOverride.y, 50f);
            }
            base.OnReelSlideCompleteCallback();
        }

        private void ShowScatter()
        {
            // Checks array slots 1 to 3 only. The sound key adds StartDelay times ten, so
            // StartDelay 0.5 plays Scatter.5 and the key varies with this reel's delay.
            for (int i = 1; i < 4; ++i)
            {
                if (m_aoSymbols[i].SymbolName == "CROSSWALK")
                {
                    CTCSymbol temp = m_aoSymbols[i] as CTCSymbol;
                    temp.Play(false);
                    PlayAudio("Scatter." + (StartDelay * 10.0f).ToString());
                }
            }
        }

        private void PlayAudio(string strAudioKey)
        {
            // No sound is played when no audio manager is available.
            Genesis.Audio.AudioManager oAudioMgr = Genesis.Audio.AudioManager.Get();
            if (null != oAudioMgr)
            {
                oAudioMgr.Play(strAudioKey);
            }
        }


        protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            // Falls back to loading the default mask prefab from Resources when no prefab is set.
            if (null == ReelMaskPrefab)
                ReelMaskPrefab = Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) as GameObject;
            
            // Both masks share this scale: the symbol width override by three symbol heights plus
            // spacing, with a depth of 100. Each mask is then rotated 90 degrees about Y.
            Vector3 temp = new Vector3(SymbolSizeOverride.x, (SymbolSizeOverride.y + symbolSpacing) * 3, 100);

            m_oTopMask = GameObject.Instantiate(ReelMaskPrefab) as GameObject;
            m_oTopMask.layer = gameObject.layer;
            m_oTopMask.name = "ReelTopMask";
            m_oTopMask.transform.parent = gameObject.transform;
            // The resting position that every later move back uses: Y = 83 + SymbolSizeOverride.y,
            // Z 50.
            m_oTopMask.transform.localPosition = new Vector3(SymbolSizeOverride.x/2.0f, 0*(Height + symbolSpacing) * (m_nRows - 2) + 83 + SymbolSizeOverride.y, 50f);
            m_oTopMask.transform.localScale = temp;
            m_oTopMask.transform.Rotate(0, 90, 0);


            m_oBottomMask = GameObject.Instantiate(ReelMaskPrefab) as GameObject;
            m_oBottomMask.layer = gameObject.layer;
            m_oBottomMask.name = "ReelBottomMask";
            m_oBottomMask.transform.parent = gameObject.transform;
            // Placed below all rows. With 3 rows, symbol height 100 and spacing 10, Y = -110 * 3 -
            // 50 = -380.
            m_oBottomMask.transform.localPosition = new Vector3 (SymbolSizeOverride.x / 2, -(fSymbolHeight + symbolSpacing) * m_nRows - fSymbolHeight / 2, -10f);
            m_oBottomMask.transform.localScale = temp;
            m_oBottomMask.transform.Rotate(0, 90, 0);            
        }

        protected override void FixedUpdate () 
        {
            // When SlideFixUpdate reports that it handled this frame, the base reel update is
            // skipped.
            if (SlideFixUpdate ())
                return;
            base.FixedUpdate();
        }

        public void SetStackWild(int WildPos, bool bScrollDown)
        {
            // bScrollDown is passed on to BringStack when the stack fires.
            LastWildPos = WildPos;
            StackWild = true;
            withStack = true;
            StackScrollDown = bScrollDown;
        }

        protected override void enqueueFinalSymbols()
        {
            // Builds m_nRows + 1 indices counting down from the stop index plus rows minus one,
            // wrapping around the strip. For example, 3 rows, stop index 0 and 20 strip entries
            // give 2, 1, 0, 19. overrideFinalSymbols then replaces this queue.
            m_queStopIndecies.Clear();

            // Enqueue the actual final beginning symbols for the reel
            for(int ii = 0; ii < (m_nRows+1); ++ii)
            {
                int nIndex = (int)m_nStopIndex + (m_nRows-1) - ii;
                if (nIndex < 0)
                    nIndex += m_lsReelStrip.Count;
                nIndex %= m_lsReelStrip.Count;
                m_queStopIndecies.Enqueue(nIndex);
            }
            overrideFinalSymbols();
        }

        private void overrideFinalSymbols()
        {
            Queue<int> overrideSymbols = new Queue<int>();
            int nIndex = -1;
            // Works from the last row to the first. Names at strip indices 5, 9 and 2 for rows 0
            // to 2 give 2, 9, 5, then 6 for the extra entry after row 0. IndexOf takes the first
            // matching strip position and returns -1 for a missing name; scrollDown adds the strip
            // length to negative indices, so -1 lands on the last strip entry.
            for (int i = overridenSymbols.Length - 1 ; i >= 0 ; --i)
            {
                nIndex = m_lsReelStrip.IndexOf(overridenSymbols[i]);
                overrideSymbols.Enqueue(nIndex);
            }
            // If overridenSymbols is empty, nIndex stays -1 and this enqueues 0.
            overrideSymbols.Enqueue(((nIndex + 1) % m_lsReelStrip.Count));
            m_queStopIndecies = overrideSymbols;
        }

        public void SetSymbols(M4.BusinessLogic.ReelSymbol[] Symbols)
        {
            // Reads Symbols[0] to Symbols[m_nRows - 1]; a shorter array throws
            // IndexOutOfRangeException.
            for (int i = 0 ; i < overridenSymbols.Length ; i++)
            {
                overridenSymbols[i] = Symbols[i].Symbol;
            }
        }

        protected override void scrollDown(float fDeltaTime, Queue<int> queSymbolIndex)
        {
            if (null == m_aoSymbols || 0 >= m_aoSymbols.Length)
                return;

            // The offset builds up across frames until it passes one symbol height plus spacing.
            float fYOffset = fDeltaTime * ScrollSpeed;
            Vector3 vLocalOffset = new Vector3(0, -fYOffset, 0);
            m_vTotalOffset += vLocalOffset;
            float fDiff = -(m_vTotalOffset.y);
            float fSymbolHeight = (m_aoSymbols[0] as Symbols.Symbol).Height + symbolSpacing;
            // At most one symbol is swapped per call and the overshoot is kept. For example, a
            // step of 110 and fDiff of 115 leave -5 in m_vTotalOffset.
            if ( fDiff >= fSymbolHeight)
            {
                // Decrement index to account for new symbol added at the begining and decrement
                --m_nIndex;

                // m_nIndex wraps to the end of the strip; it picks the new symbol when no queue is
                // given.
                if (m_nIndex < 0)
                    m_nIndex = m_lsReelStrip.Count - 1;
                //calculate overshoot offset
                vLocalOffset = new Vector3(0, -(fDiff - fSymbolHeight), 0);
                m_vTotalOffset = new Vector3(0, -(fDiff - fSymbolHeight), 0);
                // Enqueue new symbol info. if we scrolled past the length of one symbol, add new symbol to the reel
                // and shift all the other symbols.
                if (m_aoSymbols.Length > 1)
                {
                    //destroy the symbol at the end of the reel
                    Symbols.Symbol symRemoved = m_aoSymbols[m_aoSymbols.Length - 1];
                    m_aoSymbols[m_aoSymbols.Length - 1] = null;
                    
                    //Fire symbol removed event
                    if(null != SymbolRemoved)
                        SymbolRemoved(this, new ReelSymbolEvent(symRemoved));
                    // The removal event fires before offReel and RecycleSymbol, so listeners still
                    // receive the symbol while it is on the reel.
                    symRemoved.offReel();
                    RecycleSymbol(symRemoved);
                    symRemoved = null;

                    //add new symbol
                    Symbols.Symbol newSym = null;
                    float fSymbolOffset = m_fSymbolHeight + symbolSpacing;
                    if (queSymbolIndex != null)
                    {
                        // handle the shifting here to prevent overwriting the queued symbol info due to queSymbols == m_aoSymbol
                        for (int i = m_aoSymbols.Length - 1; i > 0; --i)
                        {
                            m_aoSymbols[i] = m_aoSymbols[i - 1];
                            
                            float fIndexYOffset = getYOffsetForSymbolIndex(i);
                        
                            if (m_queStopIndecies.Count == 0)
                            {
                                fSymbolOffset += vLocalOffset.y;
                            }
                            
                            m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0, fIndexYOffset, 0);
                        }

                        // A negative queue entry wraps by one strip length.
                        int nNewSymbolIndex = queSymbolIndex.Dequeue();
                        if (nNewSymbolIndex < 0)
                            nNewSymbolIndex += m_lsReelStrip.Count;

                        // Once the stop queue is empty, the overshoot has already been added to
                        // fSymbolOffset in the loop above; otherwise it is added here.
                        if (m_queStopIndecies.Count == 0)
                        {
                            newSym = createSymbolForPosition(nNewSymbolIndex, 0, fSymbolOffset, 100);
                        }
                        else
                        {
                            newSym = createSymbolForPosition(nNewSymbolIndex, 0, fSymbolOffset + vLocalOffset.y, 100);
                        }
                    }
                    else
                    {
                        // Without a queue, the shifted symbols keep the overshoot and the new
                        // symbol comes from m_nIndex.
                        for (int i = m_aoSymbols.Length - 1; i > 0; --i)
                        {
                            m_aoSymbols[i] = m_aoSymbols[i - 1];
                            
                            m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0, getYOffsetForSymbolIndex(i) + vLocalOffset.y, 0);
                        }
                        
                        newSym = createSymbolForPosition((int)m_nIndex, 0, fSymbolOffset + vLocalOffset.y, 100);
                    }
                    newSym.onReel();
                    //Fire symbol added event
                    if(null != SymbolAdded)
                        SymbolAdded(this, new ReelSymbolEvent(newSym));
                    
                    m_aoSymbols[0] = newSym;
                    
                    if (StackWild)
                    {
                        if (queSymbolIndex!= null)
                        {
                            // For example, LastWildPos 2 fires on the symbol added when 3 indices
                            // are still queued. StackWild is then cleared, so the stack starts
                            // only once.
                            if (queSymbolIndex.Count == LastWildPos + 1)
                            {
                                CTCSymbol s = m_aoSymbols[0] as CTCSymbol;
                                s.BringStack(StackScrollDown);
                                StackWild = false;
                            }
                        }
                    }
                }
                
                m_vTotalOffset = new Vector3(0, -(fDiff - fSymbolHeight), 0);
            }
            else
            {
                // Below one full step, every symbol just moves down by this frame's offset.
                for (int i = 0; i < m_aoSymbols.Length; ++i)
                {
                    m_aoSymbols[i].transform.localPosition = m_aoSymbols[i].transform.localPosition + vLocalOffset;
                }
            }
        }
    }
}
