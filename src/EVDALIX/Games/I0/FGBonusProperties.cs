/*
 * Holds the split-bonus result fields that FGFreeSpinProperties copies from a nested bonus into
 * each spin summary.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class FGBonusProperties
    {
        public long[] ReelSplitNumbers;
        public PaylineData[] SplitPaylines;
        public bool SplittingTriggered;
        public string SymbolToSplit;
        public long TotalBonusWin;
    }
}
