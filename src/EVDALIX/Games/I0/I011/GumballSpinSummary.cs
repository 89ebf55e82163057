/*
 * Server summary of one free-spin round, with its paylines, total and up to four typed bonuses,
 * which GumballFreeSpinProperties reduces to bonusData.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I011
{
    public class GumballSpinSummary : StandardSpinSummary
    {
        public string FeatureWon;

        public PaylineData[] Paylines;

        public long TotalWinThisRound;

        public BonusData bonusData;

        public GumballAddedWildsBonusData RandomWilds;

        public GumballSymbolUpgradeBonusData RandomSymbolUpgrade;

        public GumballCreditPrizeBonusData LargeCreditPrize;

        public GumballMultiplierBonusData RandomMultiplier;
    }
}
