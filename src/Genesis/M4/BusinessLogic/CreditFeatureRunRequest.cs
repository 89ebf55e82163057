/*
 * Asks to run a feature using credits, carrying the order, spin request, current reels and queued
 * features.
 */
namespace Genesis.M4.BusinessLogic
{
	public class CreditFeatureRunRequest
	{
		public string Order;

		public SpinRequest SpinRequest;

		public long CreditsToUse;

		public CanPlayFeatureMessage FeatureToPlay;

		public Reel[] CurrentReels;

		public CanPlayFeatureMessage[] FeatureQueue;
	}
}
