/*
 * Holds the free-spin bonus data. InitProperties copies RoundsToRun into FreeSpins and turns each
 * bonus spin into an entry of the base SpinSummaries array. It fills the standard fields from the
 * spin's own fields and precomputes the win of each rotation stage. InitProperties must run after
 * the data is populated and before SpinSummaries is read.
 */
using Genesis.M4.BusinessLogic;


namespace EVDALIX.Games.I0
{
    public class GOGFreeSpinProperties : FreeSpinProperties
    {
        #region Public Field

        public GOGSpinSummary[] BonusSpins;
        public long RoundsToRun;

        #endregion
        #region Public Method

        public GOGFreeSpinProperties()
        { }

        public void InitProperties()
        {
            FreeSpins = RoundsToRun;

            // A null entry in BonusSpins leaves the matching SpinSummaries slot null.
            this.SpinSummaries = new StandardSpinSummary[this.BonusSpins.Length];
            for (int i = 0; i < this.BonusSpins.Length; i++)
            {
                if (this.BonusSpins[i] != null)
                {
                    // Each scatter win adds eight spins, so two scatter wins give a retrigger of
                    // 16.
                    BonusSpins[i].RetriggerAmount = BonusSpins[i].ScatterWins.Length * 8;
                    BonusSpins[i].TotalWonThisRound = BonusSpins[i].TotalRoundWin;
                    BonusSpins[i].Reels = BonusSpins[i].BaselineSpin;
                    BonusSpins[i].LineWins = BonusSpins[i].FirstPayline;
                    BonusSpins[i].SetRoateWin();
                    if (SpinSummaries[i] == null)
                    {
                        this.SpinSummaries[i] = new StandardSpinSummary();
                    }
                    SpinSummaries[i] = BonusSpins[i];
                }
            }
        }
        #endregion
    }
}
