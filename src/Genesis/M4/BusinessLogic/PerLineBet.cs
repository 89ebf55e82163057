namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Pairs one line number with the bet placed on it. SpinRequest sums and compares these.
     /// </summary>
     public class PerLineBet
    {
        public long Bet;
        public int Line;
        public PerLineBet()
        {
        }
    }
}
