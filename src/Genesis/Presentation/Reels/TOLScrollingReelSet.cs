/*
 * Reel set subtype whose constructReels override only forwards to the base;
 * TOLSlotMachineReelPlayer casts its reels to this type.
 */
using Genesis.Presentation.Symbols;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
    public class TOLScrollingReelSet : ScrollingReelSet
    {
        protected override void constructReels(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
        {
            base.constructReels(llSymbols, symbols, pool, anReelStops);
        }
    }
}
