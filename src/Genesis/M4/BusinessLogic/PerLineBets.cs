namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Wraps the per-line bet array that SpinRequest totals and scans.
     /// </summary>
     public class PerLineBets
    {
        public PerLineBet[] Bets;
        public PerLineBets()
        {
        }
    }
}
