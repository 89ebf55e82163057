/*
 * Plain data record for one cascade step: the line and scatter wins it paid, its reel layouts
 * around the drop, the symbol and coin replacements, and its CascadeWins total.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class FTCascadeSpinSummary
    {
        public PaylineData[] LineWins;

        public ScatterWin[] ScatterWins;

        public int CascadeIndex;

        public Reel[] CascadedReels;

        public Reel[] RawReelsAfterCascade;

        public Reel[] SymbolsToReplace;

        public SymbolReplacement[] SymbolReplacements;

        public I017.FTCoinCascadeData[] CoinCascadeData;

        public long CascadeWins;
    }
}
