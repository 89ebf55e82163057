using System;
using Zalnotro.Ads;
using Zalnotro.Internal.Interface;
using Zalnotro.Internal.Platform;
using Zalnotro.Model;

namespace Zalnotro
{
    /// <summary>
    /// Entry point of the ads SDK: initialize with the media's id and secret, name the user, then use the
    /// ad singletons.
    /// </summary>
    public static class Sdk
    {
        private static ICoreClient client = ClientBuilder.BuildCoreClient();

        public static void Initialize(string mediaId, string mediaSecret, string callbackTag)
        {
            client.Initialize(mediaId, mediaSecret, callbackTag);
        }

        /// <summary>
        /// Throws ArgumentException when the SDK refuses the id.
        /// </summary>
        public static void SetUserId(string userId)
        {
            client.SetUserId(userId);
        }

        public static OfferwallAd GetOfferwallAdInstance()
        {
            return OfferwallAd.Instance;
        }

        public static RewardedVideoAd GetRewardedVideoAdInstance()
        {
            return RewardedVideoAd.Instance;
        }

        /// <summary>
        /// The answer arrives later through callback: an error, or null and the unit's status.
        /// </summary>
        public static void GetUnitStatus(string unitId, Action<ZalnotroError, UnitStatus> callback)
        {
            client.GetUnitStatus(unitId, callback);
        }
    }
}
