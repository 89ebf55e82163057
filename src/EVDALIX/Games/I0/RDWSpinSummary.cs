/*
 * Spin result that carries a multiplier and scales each scatter prize by it in place; a prize of
 * 50 with Multiplier 3 becomes 150.
 */
using Genesis.M4.BusinessLogic;
namespace EVDALIX.Games.I0
{
    public class RDWSpinSummary : Genesis.M4.BusinessLogic.StandardSpinSummary
    {
        public long Multiplier;
        public long[] WildMultiplers;
        public long TotalNumberOfWilds;

        public void SetScatterWinWithMultiplers()
        {
            for (int i = 0; i < ScatterWins.Length; i++)
            {
                ScatterWins[i].Prize *= Multiplier;
            }
        }     
    }
}
