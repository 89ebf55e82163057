using System;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I011
{
    /// <summary>
    /// Random wilds bonus result as received from the server.
    /// </summary>
    public class GumballAddedWildsBonusData : BonusData
    {
        public Reel[] SubstitutedReels;

        public long NumberOfRandomWilds;

        // Payline to count.
        public PaylineData[] PaylineData;

        // Reel data relevant for client for animation purpose.
        public Reel[] SymbolsToReplace;
    }

    /// <summary>
    /// Flat credit prize awarded by the bonus.
    /// </summary>
    public class GumballCreditPrizeBonusData : BonusData
    {
        public long Prize;
    }

    /// <summary>
    /// Win multiplier applied by the bonus.
    /// </summary>
    public class GumballMultiplierBonusData : BonusData
    {
        public long Multiplier;
    }

    /// <summary>
    /// Bonus that turns every SymbolToUpgrade symbol into SymbolToChangeTo.
    /// </summary>
    public class GumballSymbolUpgradeBonusData : BonusData
    {
        // Reel data relevant for client for animation purpose.
        public Reel[] ReplacedReels;

        // Existing configuration will be changed to this.
        public Reel[] ReplacedConfiguration;

        // Payline to count.
        public PaylineData[] PaylineData;

        // Type of new symbol after going through a replacement.
        public string SymbolToChangeTo;

        // Which symbols to change.
        public string SymbolToUpgrade;
    }
}
