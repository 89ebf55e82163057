/*
 * Free-spin data whose game-specific spin summaries are copied into the base summary array.
 * base.SpinSummaries and FreeSpins are only filled once InitProperties runs.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I018
{
    public class CTCFreeSpinProperties : FreeSpinProperties
    {
        public CTCSpinSummary[]         SpinSummaries;

        public CTCPickGameSummary[]     Picks;

        public long                     FeatureMultiplier;

        public void InitProperties()
        {
            // Throws if SpinSummaries is null. FreeSpins equals the array length even when some
            // entries are null; for example, three summaries with the middle one null give
            // FreeSpins 3 and base slots s0, null, s2.
            base.SpinSummaries = new StandardSpinSummary[SpinSummaries.Length];
            FreeSpins = SpinSummaries.Length;

            for (int i = 0 ; i < SpinSummaries.Length ; i++)
            {
                if (SpinSummaries[i] != null)
                {
                    if (base.SpinSummaries[i] == null)
                    {
                        base.SpinSummaries[i] = new StandardSpinSummary();
                    }
                    base.SpinSummaries[i] = SpinSummaries[i];
                }
            }
        }

        public void InitCTCProperties()
        {
        }
    }
}
