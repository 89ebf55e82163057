namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Records points collected for a symbol, with the of-a-kind count, the multiplier and the
     /// reels involved.
     /// </summary>
     public class PointsCollectedData
    {
        public string Symbol;
        public int OfKind;
        public int Points;
        public long Multiplier;
        public Reel[] Configuration;

        public PointsCollectedData()
        {
        }
    }
}
