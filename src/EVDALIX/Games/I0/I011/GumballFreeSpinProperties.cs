/*
 * Adapts the server's free-spin payload to the base free-spin properties. InitProperties copies
 * RoundsToRun into FreeSpins, then normalizes each non-null Gumball summary and stores it in the
 * base summary array.
 */
using Genesis.M4.BusinessLogic;
using Newtonsoft.Json;

namespace EVDALIX.Games.I0.I011
{
    public class GumballFreeSpinProperties : FreeSpinProperties
    {
        public GumballSpinSummary[] SpinSummaries;

        public long RoundsToRun;

        public void InitProperties()
        {
            FreeSpins = RoundsToRun;

            if (SpinSummaries != null){

            if (SpinSummaries.Length > 0)
            {
                // The base array has the same length as the Gumball array, and null entries stay
                // null in it.
                base.SpinSummaries = new StandardSpinSummary[SpinSummaries.Length];

                for (int i = 0; i < SpinSummaries.Length; i++)
                {
                    if (SpinSummaries[i] != null)
                    {
                        base.SpinSummaries[i] = new StandardSpinSummary();

                        // Server paylines are exposed through the base LineWins field; without
                        // Paylines, LineWins is left as it was.
                        if (SpinSummaries[i].Paylines != null)
                        {
                            SpinSummaries[i].LineWins = new PaylineData[SpinSummaries[i].Paylines.Length];
                            SpinSummaries[i].LineWins = SpinSummaries[i].Paylines;
                        }

                        SpinSummaries[i].TotalWonThisRound = SpinSummaries[i].TotalWinThisRound;

                        // Any retrigger sets RetriggerAmount to 8, whatever the payload says.
                        if (SpinSummaries[i].CausedRetrigger)
                            SpinSummaries[i].RetriggerAmount = 8;
                        // One bonus is kept, by priority: wilds, then multiplier, then credit
                        // prize, then symbol upgrade. For example, a summary with both a
                        // multiplier and an upgrade keeps only the multiplier; with none, the
                        // result is null.
                        SpinSummaries[i].bonusData = SpinSummaries[i].RandomWilds != null
                                                     ? (BonusData)SpinSummaries[i].RandomWilds
                                                     : SpinSummaries[i].RandomMultiplier != null
                                                       ? (BonusData)SpinSummaries[i].RandomMultiplier
                                                       : SpinSummaries[i].LargeCreditPrize != null
                                                         ? (BonusData)SpinSummaries[i].LargeCreditPrize
                                                         : SpinSummaries[i].RandomSymbolUpgrade != null
                                                           ? (BonusData)SpinSummaries[i].RandomSymbolUpgrade
                                                           : null;

                        // The Gumball summary itself is stored, since it derives from
                        // StandardSpinSummary.
                        base.SpinSummaries[i] = SpinSummaries[i];
                    }
                    else
                        continue;
                }
            }
            }
        }
    }
}
