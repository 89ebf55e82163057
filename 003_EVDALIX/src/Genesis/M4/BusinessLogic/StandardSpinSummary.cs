namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Summary of one free spin inside a free-spin round.
     /// </summary>
     public class StandardSpinSummary
    {
        public float TotalWonThisRound;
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
