using Zalnotro.Internal.Interface;

namespace Zalnotro.Internal.Platform
{
	/// <summary>
	/// Makes the platform clients behind the public classes; the Android clients are the only ones.
	/// </summary>
	internal static class ClientBuilder
	{
		public static ICoreClient BuildCoreClient()
		{
			return new Android.CoreClient();
		}

		public static IOfferwallAdClient BuildOfferwallAdClient()
		{
			return new Android.OfferwallAdClient();
		}

		public static IRewardedVideoAdClient BuildRewardedVideoAdClient()
		{
			return new Android.RewardedVideoAdClient();
		}
	}
}
