/*
 * Groups a round's bonus results with a total win for the round.
 */
namespace Genesis.M4.BusinessLogic
{
	public class BonusRound
	{
		public long TotalBonusWinThisRound;

		public BonusData[] BonusData;
	}
}
