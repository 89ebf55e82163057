/*
 * Groups the points collected this round, the current points and the eligible features as arrays.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class PointsContainer
	{
		public PointsCollectedData[] PointsCollectedThisRound;

		public PointData[] CurrentPoints;

		public EligibleFeature[] EligibleFeatures;
	}
}
