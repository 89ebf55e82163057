/*
 * Reel that can give newly added symbols the bonus look and places its own masks. Init clears the
 * bonus flag and hooks SymbolAdded. ToggleBonus only records the flag, which OnSymbolAdded applies
 * to each MMSymbol as it enters the reel; symbols already on the reel are switched by
 * MMScrollingReelSet instead. initMasks places a top and a bottom mask from the prefab just
 * outside the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using Genesis;
using Genesis.Audio;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/Scrolling Reel")]
    public class MMScrollingReel : ScrollingReel
    {
        protected bool m_bBonus = false;
        
        public override void Init(List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
        {
            m_bBonus = false;
            base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);
            // The handler is hooked after base.Init, so only SymbolAdded events raised afterwards
            // reach it.
            SymbolAdded += new System.EventHandler<ReelSymbolEvent>(OnSymbolAdded);
        }

        protected void OnSymbolAdded(object sender, ReelSymbolEvent e)
        {
            MMSymbol oSymbol = e.symbol as MMSymbol;

            // Symbols that are not MMSymbol keep whatever look they already have.
            if (null == oSymbol)
                return;
            
            oSymbol.ToggleBonus(m_bBonus);
        }

        public void ToggleBonus(bool bEnable)
        {
            m_bBonus = bEnable;
        }

        protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            // The default mask loaded from Resources is stored back into ReelMaskPrefab, so later
            // calls reuse it instead of loading it again.
            GameObject oReelMaskPrefab = (null == ReelMaskPrefab) ? (GameObject)Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) : ReelMaskPrefab;

            if (null == ReelMaskPrefab)
                ReelMaskPrefab = oReelMaskPrefab;

            // spawn top mask
            m_oTopMask = Instantiate(oReelMaskPrefab) as GameObject;
            m_oTopMask.name = "ReelTopMask";
            m_oTopMask.transform.parent = gameObject.transform;
            // The centre sits one symbol plus spacing plus half a symbol above the origin. For
            // example, height 100 and spacing 10 give y = 160, and the mask height of 2 × 110 =
            // 220 spans y 50 to 270.
            m_oTopMask.transform.localPosition = new Vector3(0, fSymbolHeight + symbolSpacing + (fSymbolHeight / 2.0f), -0.2f);
            // For a SymbolOrigin of (0,0) the offset is (0.5,0.5), and both masks shift by half a
            // symbol width and height; an origin of (0.5,0.5) gives zero and no shift.
            Vector2 vCenterOffset = new Vector2(0.5f, 0.5f) - SymbolOrigin;
            if (Vector2.zero != vCenterOffset)
                m_oTopMask.transform.localPosition += new Vector3(fSymbolWidth * vCenterOffset.x, fSymbolHeight * vCenterOffset.y, 0);
            m_oTopMask.transform.localScale = new Vector3(fSymbolWidth, 2.0f * (fSymbolHeight + symbolSpacing));

            // spawn bottom mask
            m_oBottomMask = Instantiate(oReelMaskPrefab) as GameObject;
            m_oBottomMask.name = "ReelBottomMask";
            m_oBottomMask.transform.parent = gameObject.transform;
            // With 3 rows, height 100 and spacing 10, the centre is -330 - 50 = -380, so this mask
            // spans -490 to -270.
            m_oBottomMask.transform.localPosition = new Vector3(0, -(fSymbolHeight + symbolSpacing) * m_nRows - (fSymbolHeight / 2.0f), -0.2f);
            if (Vector2.zero != vCenterOffset)
                m_oBottomMask.transform.localPosition += new Vector3(fSymbolWidth * vCenterOffset.x, fSymbolHeight * vCenterOffset.y, 0);
            m_oBottomMask.transform.localScale = new Vector3(fSymbolWidth, 2.0f * (fSymbolHeight + symbolSpacing));
        }

    }
}
