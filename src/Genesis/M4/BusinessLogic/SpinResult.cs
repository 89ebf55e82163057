using System;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.BusinessLogic.Utils;

namespace Genesis.M4.BusinessLogic
{
    /// <summary>
    /// The outcome of one spin: total and per-category wins, the reels, line and scatter wins, the
    /// bonus round, the state and extra data. Each new instance gets a fresh GUID string in
    /// Causality.
    /// </summary>
    public class SpinResult
    {
        public String Causality;
        public long TotalWin;
        public long TotalLineWins;
        public long TotalScatterWins;
        public long TotalBonusWins;
        public Reel[] Reels;
        public PaylineData[] ReelWins;
        public ScatterWin[] ScatterWins;
        public BonusRound Bonus;
        public StateContainer State;
        public GenDynamicObject AuxiliaryData;

        public SpinResult()
        {
            Causality = Guid.NewGuid().ToString();
        }

        public string FeaturesTriggered()
        {
            // Stays null when there is no bonus data. Otherwise each BonusType is followed by a
            // semicolon, e.g. "A;B;".
            string featuresTriggered = null;
            if ( Bonus != null && Bonus.BonusData != null && Bonus.BonusData.Length > 0 )
            {
                featuresTriggered = string.Empty;
                foreach ( var bonusData in Bonus.BonusData )
                {
                    featuresTriggered += bonusData.BonusType + ";";
                }
            }
            return featuresTriggered;
        }
    }
}
