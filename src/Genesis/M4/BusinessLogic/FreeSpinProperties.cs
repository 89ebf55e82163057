namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Holds the counts of free spins awarded and played, the multiplier, the retrigger amount and
     /// one summary per spin.
     /// </summary>
     public class FreeSpinProperties
    {
        public long FreeSpins;
        public long Multiplier;
        public long FreeSpinsPlayed;
        public long ReTriggerAmount;
        public StandardSpinSummary[] SpinSummaries;
        
        public FreeSpinProperties()
        {
        }
    }
}
