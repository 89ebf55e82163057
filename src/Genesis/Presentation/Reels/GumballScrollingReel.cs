/*
 * A reel that places its own top and bottom masks and can swap one symbol after a bonus animation.
 * changeSymbolsByBonus starts the symbol's animation and subscribes to its completion, and the
 * handler switches the reel symbol and unsubscribes, so each subscription covers one change.
 */
using EVDALIX.Games.I0.I011;
using Genesis.Presentation.Symbols.Flexible;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
    public class GumballScrollingReel : ScrollingReel
    {
        #region Unity Methods

        protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
        {
            // Without an assigned prefab, the default is loaded from Resources and kept in
            // ReelMaskPrefab for later calls.
            var maskPrefab = null == ReelMaskPrefab
                ? Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject))
                : ReelMaskPrefab;
            var maskObject = (GameObject)maskPrefab;

            if (null == ReelMaskPrefab)
            {
                ReelMaskPrefab = maskObject;
            }

            // Example: 100x100 symbols, spacing 10 and a zero override give a mask scale of 100 by
            // 110.
            var _baseScale = new Vector3(fSymbolWidth + SymbolSizeOverride.x, SymbolSizeOverride.y + (fSymbolHeight + symbolSpacing), 50f);
            m_oTopMask = Instantiate(maskObject);
            m_oTopMask.layer = gameObject.layer;
            m_oTopMask.name = "ReelTopMask";
            m_oTopMask.transform.parent = gameObject.transform;
            m_oTopMask.transform.localPosition = new Vector3(_baseScale.x/2f, fSymbolHeight/2f + symbolSpacing , 50f);
            m_oTopMask.transform.localScale = _baseScale;

            m_oBottomMask = Instantiate(maskObject);
            m_oBottomMask.layer = gameObject.layer;
            m_oBottomMask.name = "ReelBottomMask";
            m_oBottomMask.transform.parent = gameObject.transform;
            // With height 100, spacing 10 and 3 rows, y = -110·4 - 50 + 15 = -475, which is below
            // the last row.
            m_oBottomMask.transform.localPosition = new Vector3(_baseScale.x / 2f, -(fSymbolHeight + symbolSpacing) * (m_nRows + 1) - fSymbolHeight / 2f + symbolSpacing * 1.5f, 50f);
            m_oBottomMask.transform.localScale = _baseScale;
        }

        public void changeSymbolsByBonus(int pos, int targetSpriteId)
        {
            // Symbol slots are offset by one, so pos 0 maps to m_aoSymbols[1], and that symbol
            // must be a GumballSymbol.
            GumballSymbol changeSymbol = m_aoSymbols[pos + 1] as GumballSymbol;
            changeSymbol.changeSymbolsByBonus(pos + 1, targetSpriteId);
            changeSymbol.changeSymbolAnimComplete += OnChangeAnimFinished;
        }

        private void OnChangeAnimFinished(object sender, GumballChangeSymbolEvent e)
        {
            GumballSymbol changeSymbol = sender as GumballSymbol;
            changeSymbol.changeSymbolAnimComplete -= OnChangeAnimFinished;
            SwitchReelSymbol(e.getChangedSymbolId(), e.getTargetSymbolString());
        }
        #endregion
    }
}
