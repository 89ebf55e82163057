/*
 * Mirrors the game's SKSpinSummary array into the base class's spin summary array, so base-class
 * code sees the same entries. InitProperties must run after SpinSummaries is filled: a null array
 * throws, and null entries stay null in the base array.
 */
namespace EVDALIX.Games.I0
{
    using Genesis.M4.BusinessLogic;

    public class SKFreeSpinProperties : FreeSpinProperties
    {
        public SKSpinSummary[] SpinSummaries;

        public void InitProperties()
        {
            base.SpinSummaries = new StandardSpinSummary[this.SpinSummaries.Length];
            for (int i = 0; i < this.SpinSummaries.Length; i++)
            {
                if (this.SpinSummaries[i] != null)
                {
                    if (base.SpinSummaries[i] == null)
                    {
                        base.SpinSummaries[i] = new StandardSpinSummary();
                    }
                    base.SpinSummaries[i] = this.SpinSummaries[i];
                }
            }
        }
    }
}
