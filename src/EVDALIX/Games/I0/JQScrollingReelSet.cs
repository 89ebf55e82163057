/*
 * Builds a reel set of JQScrollingReel components that scroll along a curve. After the base class
 * builds the reels, each reel gets its X offsets from XOffsetSettings. An extra mask is placed
 * beside the last reel, and every reel is then switched to curve scrolling. Stop and QuickStop
 * give each reel its own list of final symbols. HideReelSymbol and SwitchReelSymbol turn a flat,
 * reel-by-reel symbol index into a reel and a row for that reel, and the switch calls raise
 * OnSwitchSymbolComplete afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Genesis.Presentation.Reels;    // ScrollingReelSet, ScrollingReel, JQScrollingReel
using Genesis.Presentation.Symbols;  // SymbolList
using Genesis.Audio;

using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I006/Scrolling Reel Set")]
    public class JQScrollingReelSet : ScrollingReelSet
    {
        /// <summary>
        /// One entry per reel, indexed by reel number; when the array is set it needs at least as
        /// many entries as there are reels.
        /// </summary>
        public ReelXOffsetsSetting[] XOffsetSettings;
        public EventHandler<EventArgs> TransitionComplete;
        /// <summary>
        /// Raised once after each SwitchReelSymbol call, whether it switched one symbol or a whole
        /// dictionary.
        /// </summary>
        public EventHandler<EventArgs> OnSwitchSymbolComplete;

		/// <summary>
		/// Makes the base class create JQScrollingReel components, which the casts in the methods
		/// below depend on.
		/// </summary>
		protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            JQScrollingReel pReel = rootObj.AddComponent<JQScrollingReel>() as JQScrollingReel;
            return pReel;      
        }

        protected override void constructReels(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
        {
            base.constructReels(llSymbols, symbols, pool, anReelStops);
            for (int i = 0; i < Reels.Count; ++i)
            {
                JQScrollingReel reel = (JQScrollingReel)Reels[i];
                // A null XOffsetSettings skips SetXOffsets, so those reels never build their curve
                // nodes.
                if (XOffsetSettings != null)
                    reel.SetXOffsets(XOffsetSettings[i].XOffsets);
 
                // Only one extra mask is made, using the last reel's ReelMaskPrefab.
                if (i == Reels.Count - 1)
                {
                    ScrollingReel mask = (ScrollingReel)Reels[i];
                    GameObject maskObj = (GameObject)GameObject.Instantiate(mask.ReelMaskPrefab);
                    maskObj.transform.SetParent(this.gameObject.transform);
                    maskObj.layer = this.gameObject.layer;
                    // The mask sits one symbol width to the right of the last reel; its y of -95
                    // and z of 80 are fixed.
                    maskObj.transform.localPosition = new Vector3(Reels[i].gameObject.transform.localPosition.x + SymbolSizeOverride.x, -95f, 80f);
                    // The height covers every row with its spacing: a symbol height of 100,
                    // spacing of 10 and 3 rows give 330.
                    maskObj.transform.localScale = new Vector3(SymbolSizeOverride.x, (SymbolSizeOverride.y + SymbolSpacing) * Rows, 1);
                }
            }

            // After construction every reel starts in curve mode; SetScrollingNormal switches them
            // back.
            SetScrollingCurve();
        }

        public void SetScrollingCurve()
        {
            for (int i = 0; i < Reels.Count; i++)
            {
                JQScrollingReel view = (JQScrollingReel)Reels[i];
                view.SetToCurveType();
            }
        }

        public void SetScrollingNormal()
        {
            for (int i = 0; i < Reels.Count; i++)
            {
                JQScrollingReel view = (JQScrollingReel)Reels[i];
                view.SetToNormalType();
            }
        }

        /// <summary>
        /// reelSymbols is indexed by reel, so it needs at least Reels.Count lists; each list is
        /// copied by the reel.
        /// </summary>
        public void Stop(IList<IList<string>> reelSymbols)
        {
            for (int i = 0; i < Reels.Count; ++i)
            {
                IList<string> symbols = reelSymbols[i];
                JQScrollingReel reel = (JQScrollingReel)Reels[i];
                reel.Stop(symbols);
            }
        }

        public void QuickStop(IList<IList<string>> reelSymbols)
        {
            for (int i = 0; i < Reels.Count; ++i)
            {
                IList<string> symbols = reelSymbols[i];
                JQScrollingReel reel = (JQScrollingReel)Reels[i];
                reel.QuickStop(symbols);
            }
        }

        /// <summary>
        /// The flat index runs through each reel's rows in turn: with 3 Rows, index 7 is reel 7/3 =
        /// 2, row 7%3 = 1, passed on as 2.
        /// </summary>
        public void HideReelSymbol(int nSymbolIndex)
        {
            AudioManager audio = AudioManager.Get();
            if (null != audio)
            {
                // The transition sound only plays when an AudioManager exists; the symbol is
                // hidden either way.
                audio.Play("Bonus.Shield.Transition");
            }
            Reels[nSymbolIndex / Rows].HideReelSymbol((nSymbolIndex % Rows)+1);
        }

        public void SwitchReelSymbol(int nSymbolIndex, string strSymbols)
        {
            Reels[nSymbolIndex / Rows].SwitchReelSymbol((nSymbolIndex % Rows)+1, strSymbols);
            if (OnSwitchSymbolComplete != null)
            {
                OnSwitchSymbolComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Switches every flat index to its symbol, then raises OnSwitchSymbolComplete once.
        /// </summary>
        public void SwitchReelSymbol(IDictionary<int, string> symbols)
        {
            foreach (KeyValuePair<int, string> symbol in symbols)
            {
                // Each key uses the same mapping as the single-symbol overload: reel = key / Rows,
                // position = key % Rows + 1.
                Reels[symbol.Key / Rows].SwitchReelSymbol((symbol.Key % Rows) + 1, symbol.Value);
            }
            if (OnSwitchSymbolComplete != null)
            {
                OnSwitchSymbolComplete(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Wrapper class that lets Unity serialize XOffsetSettings as an array of float arrays.
    /// </summary>
    [Serializable]
    public class ReelXOffsetsSetting
    {
        /// <summary>
        /// One X value per symbol slot on the reel; SetCurveNodes reads one entry for each slot.
        /// </summary>
        public float[] XOffsets;
    }
}
