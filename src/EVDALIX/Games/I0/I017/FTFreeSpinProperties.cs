/*
 * Free-spin bonus data whose game-specific summaries InitProperties copies into the base class's
 * standard summary array, so code working with the base type sees them.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I017
{
    public class FTFreeSpinProperties : FreeSpinProperties
    {
        public FTSpinSummary[] SpinSummaries;

        public long FreeSpinsWon;

        public int TotalFreeSpins;

        /// <summary>
        /// FreeSpins is taken from FreeSpinsWon, and TotalFreeSpins is the array length, so null
        /// entries still count. Null entries are skipped and stay null in the base array.
        /// </summary>
        public void InitProperties()
        {
            base.SpinSummaries = new StandardSpinSummary[this.SpinSummaries.Length];
            this.FreeSpins = this.FreeSpinsWon;
            this.TotalFreeSpins = this.SpinSummaries.Length;
            for (int i = 0; i < this.SpinSummaries.Length; i++)
            {
                if (this.SpinSummaries[i] == null)
                {
                    continue;
                }
                if (this.SpinSummaries[i].CausedRetrigger)
                {
                    // A retriggering spin always reports 8 extra spins, overwriting any value
                    // already in the data.
                    this.SpinSummaries[i].RetriggerAmount = 8L;
                }
                else
                {
                    this.SpinSummaries[i].RetriggerAmount = 0L;
                }
                // Copies this game's field names onto the standard ones; scatter wins are cleared
                // for every summary.
                this.SpinSummaries[i].Reels = this.SpinSummaries[i].RawSpin;
                this.SpinSummaries[i].TotalWonThisRound = this.SpinSummaries[i].TotalWinThisRound;
                this.SpinSummaries[i].LineWins = this.SpinSummaries[i].ReelWins;
                this.SpinSummaries[i].ScatterWins = null;
                if (base.SpinSummaries[i] == null)
                {
                    base.SpinSummaries[i] = new StandardSpinSummary();
                }
                base.SpinSummaries[i] = this.SpinSummaries[i];
            }
        }
    }
}
