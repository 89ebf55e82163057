namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Summary of one free spin inside a free-spin round.
     /// </summary>
     public class StandardSpinSummary
    {
        // long like every other amount (was float; the games add it into long balances).
        public long TotalWonThisRound;
        public bool CausedRetrigger;
        public long RetriggerAmount;
        public PaylineData[] LineWins;
        public Reel[] Reels;
        public long SpinNumber;
        public ScatterWin[] ScatterWins;
        public BonusData[] NestedBonuses;

        public StandardSpinSummary()
        {
        }
    }
}
