/*
 * Holds settings for points play. Strategy defaults to PicKOneAtRandom, and RunCondition stays
 * null until it is assigned.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class PointsConfig
	{
		public PointsStrategy Strategy;

		public bool UsesPoints;

		public bool UserChoosesHowToSpendPoints;

		public GamePlayCondition RunCondition;

		public PointsConfig()
		{
			Strategy = PointsStrategy.PicKOneAtRandom;
		}
	}
}
