/*
 * A scrolling reel with two scroll modes. The normal mode uses the base class's scrollDown. In the
 * curve mode, each symbol is tweened between neighbouring curve nodes built from XOffsets and the
 * symbols' rest positions. When a tween finishes, the symbol's next segment is picked by the name
 * of a callback method. When a symbol reaches OutScreen, RemoveAndAddSymbols recycles the bottom
 * symbol, adds a new top symbol taken from the strip, and restarts every tween. When stop indices
 * are queued, scrollDown switches to StartDequeResult, which snaps the symbols into straight rows
 * and steps once per call until the queue empties. Stop and QuickStop store the final symbols,
 * which enqueueFinalSymbols turns into strip indices; the first and last slots stay hidden while
 * the reel is stopped.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Reels
{
    public class JQScrollingReel : ScrollingReel
    {
        private enum ScrollType
        {
            eNormal,
            eCurve,
        }


        /// <summary>
        /// Set through SetXOffsets; needs at least one entry per symbol slot.
        /// </summary>
        private float[] XOffsets;
        /// <summary>
        /// Copied in Stop and QuickStop, then read by enqueueFinalSymbols, which needs at least
        /// Rows entries.
        /// </summary>
        private IList<string> finalSymbols;
        /// <summary>
        /// One node per symbol slot plus one more below the last slot; each node is (X offset, rest
        /// Y, z 40).
        /// </summary>
        private Vector3[] CurveNodes;
        private ScrollType m_ScrollType;
        /// <summary>
        /// True from the first curve scroll step until StartDequeResult takes its final step;
        /// RemoveAndAddSymbols does nothing while it is false.
        /// </summary>
        private bool isScrolling;

        public override void Init(System.Collections.Generic.List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
        {
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);
            // Appending BLANK lets final symbols named BLANK be found by enqueueFinalSymbols, and
            // makes it the entry RemoveAndAddSymbols wraps to.
            m_lsReelStrip.Add("BLANK");
            // The slots above and below the visible rows stay hidden while the reel is stopped;
            // OnReelSpin shows them again.
            m_aoSymbols[0].gameObject.SetActive(false);
            m_aoSymbols[m_aoSymbols.Length - 1].gameObject.SetActive(false);
        }

        protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            GameObject maskObj = (null == ReelMaskPrefab)
                ? (GameObject)Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject))
                : ReelMaskPrefab;
            // The default prefab is stored back into ReelMaskPrefab, so later readers of
            // ReelMaskPrefab get a usable prefab.
            if (null == ReelMaskPrefab)
            {
                ReelMaskPrefab = maskObj;
            }
			
            // Now create the two masking components for the ends of the reel
            // the top mask
            //
            m_oTopMask = UnityEngine.Object.Instantiate(maskObj) as GameObject;
            m_oTopMask.name = "ReelTopMask";
            m_oTopMask.transform.parent = gameObject.transform;
            // The centre sits one symbol step plus half a symbol above the origin: a height of 100
            // and spacing of 10 give y = 160.
            m_oTopMask.transform.localPosition = new Vector3(
                0f, 
                fSymbolHeight + base.symbolSpacing + fSymbolHeight / 2, 
                -0.2f);
            // This is how far SymbolOrigin lies from centre: an origin of (0.5, 0) gives (0, 0.5),
            // so both masks move up by half a symbol height.
            Vector2 vOrigin = new Vector2(0.5f, 0.5f) - SymbolOrigin;
            if (Vector2.zero != vOrigin)
            {
                m_oTopMask.transform.localPosition += new Vector3(
                    fSymbolWidth * vOrigin.x, 
                    fSymbolHeight * vOrigin.y, 
                    0f);
            }
            // Two symbol steps tall, so it covers the slot above the visible rows.
            m_oTopMask.transform.localScale = new Vector3(fSymbolWidth, 2.0f * (fSymbolHeight + base.symbolSpacing));
			
            // now the bottom mask
            //
            m_oBottomMask = UnityEngine.Object.Instantiate(maskObj) as GameObject;
            m_oBottomMask.name = "ReelBottomMask";
            m_oBottomMask.transform.parent = gameObject.transform;
            // The centre sits below all rows: with a height of 100, spacing of 10 and 3 rows, y =
            // -330 - 50 = -380.
            m_oBottomMask.transform.localPosition = new Vector3(
                0f,
                (-(fSymbolHeight + base.symbolSpacing) * m_nRows) - (fSymbolHeight / 2),
                -0.2f);
            if (Vector2.zero != vOrigin)
            {
                m_oBottomMask.transform.localPosition += new Vector3(
                    fSymbolWidth * vOrigin.x, 
                    fSymbolHeight * vOrigin.y, 
                    0f);
            }
            m_oBottomMask.transform.localScale = new Vector3(fSymbolWidth, 2.0f * (fSymbolHeight + base.symbolSpacing));
        }

        public void SetXOffsets(float[] xOffsets)
        {
            XOffsets = xOffsets;
            // The nodes are built from the symbols' current positions, so this must run after the
            // symbols are placed.
            SetCurveNodes();
        }

        public void SetToCurveType()
        {
            m_ScrollType = ScrollType.eCurve;
        }

        public void SetToNormalType()
        {
            m_ScrollType = ScrollType.eNormal;
        }

        /// <summary>
        /// With 5 symbol slots, this builds 6 nodes; the last node copies the last slot's X and
        /// sits one symbol step below it.
        /// </summary>
        void SetCurveNodes()
        {
            CurveNodes = new Vector3[m_aoSymbols.Length + 1];
            Vector3 symbolPos = Vector3.zero;
            for (int i = 0; i < m_aoSymbols.Length; i++)
            {
                symbolPos = m_aoSymbols[i].transform.localPosition;
                this.CurveNodes[i] = new Vector3(XOffsets[i], symbolPos.y, 40);
            }
            // The X index is capped by both lengths: with 5 X offsets it uses XOffsets[4], and
            // with 6 it uses XOffsets[5].
            this.CurveNodes[this.CurveNodes.Length - 1] = new Vector3(XOffsets[Math.Min(XOffsets.Length, this.CurveNodes.Length) - 1], symbolPos.y - (m_aoSymbols[0].Height + symbolSpacing), 40);
        }

        public void Stop(IList<string> symbols)
        {
            finalSymbols = new List<string>(symbols);
            // The base stop index is 0 here; the real stop symbols come from finalSymbols through
            // enqueueFinalSymbols.
            base.Stop(0);
        }

        public void QuickStop(IList<string> symbols)
        {
            finalSymbols = new List<string>(symbols);
            base.QuickStop(0);
        }

        protected override void enqueueFinalSymbols()
        {
            m_queStopIndecies.Clear();
            // Rows are queued from the bottom up, because each dequeued index enters the top slot
            // and lands below later ones. For example, with strip [X, A, C, B] and final symbols
            // [A, B, C], the queue becomes 2, 3, 1 and then a trailing 0.
            for (int i = Rows-1; i >= 0; i--)
            {
                string strSymbol = finalSymbols[i];
                bool bFound = false;
                // When a name appears more than once in the strip, its first index is used.
                for (int k = 0; k < m_lsReelStrip.Count; k++)
                {
                    if (m_lsReelStrip[k] == strSymbol)
                    {
                        m_queStopIndecies.Enqueue(k);
                        bFound = true;
                        break;
                    }
                }
                if (!bFound) // not found, default to first symbol
                {
                    m_queStopIndecies.Enqueue(0);
                }
            }
            // The trailing 0 fills the top slot above the final rows.
            m_queStopIndecies.Enqueue(0);
        }

        public void SetToNormalScroll()
        {
            m_ScrollType = ScrollType.eNormal;
        }

        public void SetToCurveScroll()
        {
            m_ScrollType = ScrollType.eCurve;
        }

        protected override void scrollDown(float fDeltaTime, Queue<int> queSymbolIndex)
        {
            // With no symbols, neither mode does anything.
            if (null == m_aoSymbols || m_aoSymbols.Length <= 0)
            {
                return;
            }

            if (m_ScrollType == ScrollType.eNormal)
            {
                base.scrollDown(fDeltaTime, queSymbolIndex);
            }
            else if (!isScrolling)
            {
                isScrolling = true;
                StartScrollDown();
            }
            else if (m_queStopIndecies != null && m_queStopIndecies.Count > 0)
            {
                StartDequeResult(fDeltaTime, queSymbolIndex);
            }
        }

        /// <summary>
        /// Slot i is tweened from node i to node i+1. Its finish callback is chosen from i, so each
        /// symbol follows its own segment of the curve.
        /// </summary>
        void StartScrollDown()
        {
            int iFrom = this.CurveNodes.Length - 1;
            for (int i = m_aoSymbols.Length - 1; i >= 0; i--)
            {
                TweenPosition tweenPos = m_aoSymbols[i].GetComponent<TweenPosition>();
                tweenPos.Reset();
                tweenPos.from = CurveNodes[iFrom - 1];
                tweenPos.to = CurveNodes[iFrom];
                tweenPos.eventReceiver = gameObject;
                tweenPos.callWhenFinished = GetCallbackFunction(i);
                tweenPos.enabled = true;
                tweenPos.Play(true);
                iFrom--;
            }
		}

        /// <summary>
        /// Each call moves exactly one symbol whatever the frame time; the offset sums keep the
        /// leftover distance beyond one slot step.
        /// </summary>
        void StartDequeResult(float fDeltaTime, Queue<int> queSymbolIndex)
        {
            //cancel scroll down
            for (int i = 0; i < m_aoSymbols.Length; i++)
            {
                TweenPosition tweenPos = m_aoSymbols[i].GetComponent<TweenPosition>();
                // Only symbols that are still tweening are snapped back to their straight slot
                // position before the shift.
                if (tweenPos.enabled)
                {
                    m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0.0f, getYOffsetForSymbolIndex(i), 0.0f);
                    tweenPos.enabled = false;
                }
            }

            float fOffset = fDeltaTime * ScrollSpeed;
            Vector3 vDeltaOffset = new Vector3(0.0f, -fOffset, 0.0f);
            m_vTotalOffset += vDeltaOffset;
            float fTotalDistance = -m_vTotalOffset.y;
            float fCurrentSpace = (m_aoSymbols[0].Height + symbolSpacing);
            vDeltaOffset =  new Vector3(0.0f, -(fTotalDistance - fCurrentSpace), 0.0f);
            m_vTotalOffset = new Vector3(0.0f, -(fTotalDistance - fCurrentSpace), 0.0f);
			if (m_aoSymbols.Length > 1)
			{
                Symbol symbol;
                symbol = m_aoSymbols[m_aoSymbols.Length - 1];
                m_aoSymbols[m_aoSymbols.Length - 1] = null;
                if (SymbolRemoved != null)
                {
                    SymbolRemoved(this, new Reels.Events.ReelSymbolEvent(symbol));
                }

                symbol.offReel();
                RecycleSymbol(symbol); 

                Symbol pSym = null;
                float fSymbolHei = m_fSymbolHeight + symbolSpacing;

                if (null != queSymbolIndex)
                {
                    for (int i = m_aoSymbols.Length - 1; i > 0; i--)
                    {
                        m_aoSymbols[i] = m_aoSymbols[i - 1];
                        float fTargetY = getYOffsetForSymbolIndex(i);

						if (m_queStopIndecies.Count == 0) // to be stable, only add the delta value for hidden-upmost symbol
						{
							fSymbolHei += vDeltaOffset.y;
						}
                        m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0.0f, fTargetY, 0.0f);
                    }

                    int nNextIdx = queSymbolIndex.Dequeue();
                    // A negative strip index wraps around: -1 on a 20-entry strip becomes 19.
                    if (nNextIdx < 0)
                    {
                        nNextIdx += m_lsReelStrip.Count;
                    }

                    // An empty stop queue means this was the final step: scrolling ends, the
                    // offset resets, and every slot below the new top symbol snaps straight.
                    if (m_queStopIndecies.Count == 0)
                    {
						isScrolling = false;
                        m_vTotalOffset = Vector3.zero;

                        pSym = createSymbolForPosition(nNextIdx, 0, fSymbolHei, 100);
                        for (int i = 1; i < m_aoSymbols.Length; i++)
                        {
                            m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0.0f, getYOffsetForSymbolIndex(i), 0.0f);
                        }

                    }
                    else
                    {
                        pSym = createSymbolForPosition(nNextIdx, 0, fSymbolHei + vDeltaOffset.y, 100);
                    }
                }
                pSym.onReel();

                if (SymbolAdded != null)
                {
                    SymbolAdded(this, new Reels.Events.ReelSymbolEvent(pSym));
                }
                m_aoSymbols[0] = pSym;   	
            }
        }

        /// <summary>
        /// InScreen, StartPoint, MiddlePoint, EndPoint and OutScreen are called by name when a
        /// tween finishes; each restarts that tween on the next node pair. The fixed indices need
        /// at least 5 curve nodes.
        /// </summary>
        private void InScreen(TweenPosition tween)
        {                   
            tween.Reset();
            tween.from = CurveNodes[0];
            tween.to = CurveNodes[1];
            tween.eventReceiver = gameObject;
            tween.callWhenFinished = GetCallbackFunction(1);
            tween.enabled = true;
            tween.Play(true);
        }

        private void StartPoint(TweenPosition tween)
        {
            tween.Reset();
            tween.from = CurveNodes[1];
            tween.to = CurveNodes[2];
            tween.eventReceiver = gameObject;
            tween.callWhenFinished = GetCallbackFunction(2);
            tween.enabled = true;
            tween.Play(true);        
        }

        private void MiddlePoint(TweenPosition tween)
        {
            if (tween != null)
            {
                tween.Reset();
                tween.from = CurveNodes[2];
                tween.to = CurveNodes[3];
                tween.eventReceiver = gameObject;
                tween.callWhenFinished = GetCallbackFunction(3);
                tween.enabled = true;
                tween.Play(true);
            }
        }

        private void EndPoint(TweenPosition tween)
        {
            if (tween != null)
            {
                tween.Reset();
                tween.from = CurveNodes[3];
                tween.to = CurveNodes[4];
                tween.eventReceiver = gameObject;
                tween.callWhenFinished = GetCallbackFunction(4);
                tween.enabled = true;
                tween.Play(true);
            }
        }

        private void OutScreen(TweenPosition tween)
        {
            tween.Reset();
            RemoveAndAddSymbols(tween);                      
        }

        /// <summary>
        /// Once isScrolling is false, a finishing tween just stops, so symbols snapped by
        /// StartDequeResult stay in place.
        /// </summary>
        private void RemoveAndAddSymbols(TweenPosition tween)
        {
            tween.enabled = false;
            tween.callWhenFinished = string.Empty;

            if (!isScrolling)
            {
                return;
            }

            Symbol pSym = null;
            float fSymbolHei = m_fSymbolHeight + symbolSpacing;
            Symbol symbol = m_aoSymbols[m_aoSymbols.Length - 1];
            m_aoSymbols[m_aoSymbols.Length - 1] = null;

            if (SymbolRemoved != null)
            {
                SymbolRemoved(this, new Reels.Events.ReelSymbolEvent(symbol));
            }

            symbol.offReel();
            RecycleSymbol(symbol);
            // m_nIndex moves up the strip by one per shift and wraps from 0 to the last entry,
            // which is the BLANK added in Init.
            --m_nIndex;  // update ReelViews reference index to top symbol on reel

            if (m_nIndex < 0)
            {
                m_nIndex = m_lsReelStrip.Count - 1;
            }

            // make room for the new guy
            //
            for (int i = m_aoSymbols.Length - 1; i > 0; --i)
            {
                m_aoSymbols[i] = m_aoSymbols[i - 1];               
            }

            pSym = createSymbolForPosition((int)m_nIndex, 0, fSymbolHei, 100);
            if (null != pSym)
            {
                pSym.onReel();

                if (SymbolAdded != null)
                {
                    SymbolAdded(this, new Reels.Events.ReelSymbolEvent(pSym));
                }
                m_aoSymbols[0] = pSym;        
            }

            // Every symbol is snapped straight and tweened again from node i to node i+1, so all
            // symbols stay in step after each shift.
            int iFrom = this.CurveNodes.Length - 1;
            for (int i = m_aoSymbols.Length - 1; i >= 0; i--)
            {   
                m_aoSymbols[i].gameObject.transform.localPosition = new Vector3(0.0f, getYOffsetForSymbolIndex(i), 0.0f);
                TweenPosition tweenPos = m_aoSymbols[i].GetComponent<TweenPosition>();
                tweenPos.enabled = false;
                tweenPos.Reset();
                tweenPos.from = CurveNodes[iFrom - 1];
                tweenPos.to = CurveNodes[iFrom];
                tweenPos.eventReceiver = gameObject;
                tweenPos.callWhenFinished = GetCallbackFunction(i);
                tweenPos.enabled = true;
                tweenPos.Play(true);
                iFrom--;
            }
        }

        protected override void OnReelSpin()
        {
            base.OnReelSpin();
            // Both edge slots are shown during a spin so that symbols entering and leaving the
            // visible rows can be seen.
            m_aoSymbols[0].gameObject.SetActive(true);
            m_aoSymbols[m_aoSymbols.Length - 1].gameObject.SetActive(true);
        }

        protected override void OnReelStop()
        {
            base.OnReelStop();
            m_aoSymbols[0].gameObject.SetActive(false);
            m_aoSymbols[m_aoSymbols.Length - 1].gameObject.SetActive(false);
        }

        /// <summary>
        /// Slots 0 to 4 map to the five callbacks; any other slot gets StartPoint.
        /// </summary>
        private string GetCallbackFunction(int type)
        {
            string sCall = "StartPoint";
            switch (type)
            {
                case 0 :
                    sCall = "InScreen";
                    break;
                case 1:
                    sCall = "StartPoint";
                    break;
                case 2:
                    sCall = "MiddlePoint";
                    break;
                case 3:
                    sCall = "EndPoint";
                    break;
                case 4:
                    sCall = "OutScreen";
                    break;
            }
            return sCall;
        }
    }
}
