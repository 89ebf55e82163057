using System;
using Zalnotro.Internal.Interface;
using Zalnotro.Internal.Platform;
using Zalnotro.Model;

namespace Zalnotro.Ads
{
    /// <summary>
    /// Rewarded video ad. This is main class for representating a RewardedVideoAd.
    /// </summary>
    public class RewardedVideoAd
    {
        private IRewardedVideoAdClient client = ClientBuilder.BuildRewardedVideoAdClient();

        private RewardedVideoAd()
        {
            client.OnLoaded += (sender, args) => OnLoaded?.Invoke(sender, args);
            client.OnFailedToLoad += (sender, args) => OnFailedToLoad?.Invoke(sender, args);
            client.OnOpened += (sender, args) => OnOpened?.Invoke(sender, args);
            client.OnClosed += (sender, args) => OnClosed?.Invoke(sender, args);
            client.OnRewarded += (sender, args) => OnRewarded?.Invoke(sender, args);
            client.OnFailedToShow += (sender, args) => OnFailedToShow?.Invoke(sender, args);
        }

        #region Native Event Handler

        /// <summary>
        /// Occurs when a rewarded video has loaded
        /// </summary>
        public event EventHandler<EventArgs> OnLoaded;
        /// <summary>
        /// Occurs when a rewarded video failed to load
        /// </summary>
        public event EventHandler<LoadFailure> OnFailedToLoad;
        /// <summary>
        /// Occurs when the rewarded video has opened
        /// </summary>
        public event EventHandler<ShowResult> OnOpened;
        /// <summary>
        /// Occurs when the rewarded video has closed
        /// </summary>
        public event EventHandler<ShowResult> OnClosed;
        /// <summary>
        /// Occurs when the user has watched the video to its end
        /// </summary>
        public event EventHandler<RewardItem> OnRewarded;
        /// <summary>
        /// Occurs when a rewarded video failed to show
        /// </summary>
        public event EventHandler<ShowFailure> OnFailedToShow;

        #endregion

        public static RewardedVideoAd Instance
        {
            get
            {
                return InitializationOnDemandHolderIdiom.SingletonInstance;
            }
        }

        public void LoadAll()
        {
            client.LoadAll();
        }

        public void Load(string unitId)
        {
            client.Load(unitId);
        }

        public bool IsLoaded(string unitId)
        {
            return client.IsLoaded(unitId);
        }

        public bool Show()
        {
            return client.Show();
        }

        private static class InitializationOnDemandHolderIdiom
        {
            public static readonly RewardedVideoAd SingletonInstance = new RewardedVideoAd();
        }
    }
}
