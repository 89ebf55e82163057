/*
 * Standard spin summary that carries raw reels, line wins and the round total under this game's
 * own field names, plus cascade, coin and wild data.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I017
{
    public class FTSpinSummary : StandardSpinSummary
    {
        public Reel[] RawSpin;

        public long TotalWinThisRound;

        public PaylineData[] ReelWins;

        public FTCascadeSpinSummary[] CascadeSummaries;

        public FTCoinCascadeData[] CoinCascadeData;

        public string Symbol;

        public Reel[] WildPositions;

        public long CurrentCoins;
    }
}
