/*
 * Applies each summary's multiplier to its scatter prizes, then copies the summaries into a new
 * base-class array of the same length, keeping their positions; null entries stay null in the new
 * array.
 */
using Genesis.M4.BusinessLogic;
namespace EVDALIX.Games.I0
{
    public class RDWFreeSpinProperties : Genesis.M4.BusinessLogic.FreeSpinProperties
    {
        /// <summary>
        /// 把multi這筆記下來
        /// </summary>
        public RDWSpinSummary[] SpinSummaries;

        public void InitProperties()
        {
            base.SpinSummaries = new StandardSpinSummary[SpinSummaries.Length];
            for(int i=0;i<SpinSummaries.Length;i++)
            {
                if (SpinSummaries[i] != null)
                {
                    // Prizes are multiplied in place, so a second call on the same summaries
                    // multiplies them again.
                    SpinSummaries[i].SetScatterWinWithMultiplers();
                    if (base.SpinSummaries[i] == null)
                    {
                        base.SpinSummaries[i] = new StandardSpinSummary();
                    }
                    base.SpinSummaries[i] = SpinSummaries[i];
                }
            }          
        }        
    }
}
