/*
 * Turns free-spin results into the StandardSpinSummary entries exposed by the base
 * FreeSpinProperties. Each FGSpinSummary gets split data read from its first nested bonus.
 * InitProperties must run after SpinSummaries is filled. It rebuilds base.SpinSummaries at the
 * same length and leaves null wherever the source entry is null.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class FGFreeSpinProperties : FreeSpinProperties
    {
        public FGSpinSummary[] SpinSummaries;

        public void InitProperties()
        {
            base.SpinSummaries = new StandardSpinSummary[SpinSummaries.Length];
            for (int i = 0; i < SpinSummaries.Length; i++)
            {
                if (null != SpinSummaries[i])
                {
                    if (null != SpinSummaries[i].NestedBonuses)
                    {

                        // Only NestedBonuses[0] is read, so a non-null NestedBonuses must hold at
                        // least one entry. Its SplitPaylines replace the summary's LineWins.
                        FGBonusProperties nextbounsaData = SpinSummaries[i].NestedBonuses[0].Properties.PopulateArtifact<FGBonusProperties>();
                        SpinSummaries[i].LineWins = nextbounsaData.SplitPaylines;
                        SpinSummaries[i].SplittingTriggered = nextbounsaData.SplittingTriggered;
                        SpinSummaries[i].ReelSplitNumbers = nextbounsaData.ReelSplitNumbers;
                        SpinSummaries[i].SymbolToSplit = nextbounsaData.SymbolToSplit;
                    }
                    if (null == base.SpinSummaries[i])
                    {
                        base.SpinSummaries[i] = new StandardSpinSummary();
                    }

                    // The FGSpinSummary itself is stored, so the base array holds the same objects
                    // with the split fields already set.
                    base.SpinSummaries[i] = SpinSummaries[i];
                }
            }
        }
    }

    public class FGSpinSummary : StandardSpinSummary
    {
        public bool SplittingTriggered;
        public string SymbolToSplit;
        public long[] ReelSplitNumbers;
    }  


}
