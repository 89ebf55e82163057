/*
 * Groups state: points, whether the user chose the feature, the spin request and reel keys, the
 * transition event, the order and the playable features.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class StateContainer
	{
		public PointsContainer PointsState;

		public bool FeatureChosenByUser;

		public string SpinRequestKey;

		public string[] ReelsKeys;

		public GameTransitionMessage TransitionEvent;

		public string Order;

		public PlayableFeatureContainer PlayableFeatures;
	}
}
