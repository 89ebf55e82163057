/*
 * Adapts the game's free-spin data to the shared FreeSpinProperties shape. The LPL-specific fields
 * are filled first. InitProperties then copies NumberOfSpins into FreeSpins and rebuilds the base
 * spin-summary array from the LPL summaries. It maps their own field names onto the standard ones
 * so code working on the base class can read them.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class LPLFreeSpinProperties : FreeSpinProperties
    {
        public Reel[] PrizesConfig;
        public long NumberOfPrizes;
        public PotOfGoldInfo[] Picks;
        public ScatterWin[] RespunScatterWins;
        public long[] ReelsToRespin;
        public Reel[] RespunReels;
        public long NumberOfSpins;
        /// <summary>
        /// Hides the base SpinSummaries; InitProperties is what fills the base array from this one.
        /// </summary>
        public LPLSpinSummary[] SpinSummaries;

        public void InitProperties()
        {
            this.FreeSpins = NumberOfSpins;
            if (SpinSummaries != null)
            {
                if (SpinSummaries.Length > 0)
                {
                    // A fresh array, so every base slot starts null and the branch below runs for
                    // each non-null summary; a null LPL summary leaves its base slot null.
                    base.SpinSummaries = new StandardSpinSummary[SpinSummaries.Length];
                    for (int i = 0; i < SpinSummaries.Length; i++)
                    {
                        if (SpinSummaries[i] != null)
                        {
                            // Standard fields take the values of their LPL counterparts:
                            // RetriggerWon becomes CausedRetrigger and SpinsWon becomes
                            // RetriggerAmount.
                            SpinSummaries[i].CausedRetrigger = SpinSummaries[i].RetriggerWon;
                            SpinSummaries[i].RetriggerAmount = SpinSummaries[i].SpinsWon;

                            if (base.SpinSummaries[i] == null)
                            {
                                base.SpinSummaries[i] = new StandardSpinSummary();
                                // Reels ends up as the RawSpin array itself and LineWins as
                                // ReelWins; both must be non-null because their Length is read
                                // first.
                                SpinSummaries[i].Reels = new Reel[SpinSummaries[i].RawSpin.Length];
                                SpinSummaries[i].Reels = SpinSummaries[i].RawSpin;
                                SpinSummaries[i].LineWins = new PaylineData[SpinSummaries[i].ReelWins.Length];
                                SpinSummaries[i].LineWins = SpinSummaries[i].ReelWins;
                            }
                            // The base array holds the LPL summary objects themselves, so a change
                            // made through either array is seen through the other.
                            base.SpinSummaries[i] = SpinSummaries[i];
                        }
                    }
                }
            }
        }
    }

    public class PotOfGoldInfo
    {
        public int Position;
        public long Prize;
    }

    public class RainbowFeatureInfo
    {
        public Reel[] PrizesConfig;
        public int NumberOfPrizes;
        public long TotalWon;
        public PotOfGoldInfo[] Picks;
    }

    public class LPLSpinSummary: StandardSpinSummary
    {
        public Reel[] NewWilds;
        public Reel[] CurrentWilds;
        public bool RainbowTriggered;
        public Reel[] RawSpin;

        public RainbowFeatureInfo RainbowFeature;
        public PotOfGoldInfo[] Picks;
        public PaylineData[] ReelWins;
        public bool RetriggerWon;
        public bool SymbolsUnlocked;
        public long SpinsWon;
    }
}
