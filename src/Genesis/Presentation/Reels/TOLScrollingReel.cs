/*
 * Reel subtype that adds its count of symbols named SCATTER to the machine's shared ScatterCount,
 * which OnSpinComplete resets.
 */
using EVDALIX.Games.I019;
using System.Linq;
using UnityEngine;

namespace Genesis.Presentation.Reels
{
    public class TOLScrollingReel : ScrollingReel
    {
        public void UpdateScatterCount()
        {
            TOLSlotMachine tolMachine = TOLSlotMachine.TOLInstance;
            tolMachine.ScatterCount += Symbols.Count(x => x.SymbolName == "SCATTER");
        }
    }
}
