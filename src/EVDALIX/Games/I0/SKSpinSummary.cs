/*
 * Spin result for this game, holding the line and scatter wins as they were before modification,
 * plus multiplier and wild data.
 */
namespace EVDALIX.Games.I0
{
    using Genesis.M4.BusinessLogic;

    public class SKSpinSummary : StandardSpinSummary
    {
        public Genesis.M4.BusinessLogic.PaylineData[] PaylineBeforeModification;
        public Genesis.M4.BusinessLogic.ScatterWin[] ScatterwinBeforeModification;
        public long Multiplier;
        public long[] WildMultiplers;
        public long TotalNumberOfWilds;
    }
}
