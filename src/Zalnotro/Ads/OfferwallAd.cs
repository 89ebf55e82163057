using System;
using Zalnotro.Internal.Interface;
using Zalnotro.Internal.Platform;
using Zalnotro.Model;

namespace Zalnotro.Ads
{
    /// <summary>
    /// OfferWall ad. This is main class for representating a OfferWallAd.
    /// </summary>
    public class OfferwallAd
    {
        /// <summary>
        /// Field initializers run before the constructor body, so client is set before its events
        /// are subscribed below.
        /// </summary>
        private IOfferwallAdClient client = ClientBuilder.BuildOfferwallAdClient();

        /// <summary>
        /// The constructor is private, so the only instance is the one held by
        /// InitializationOnDemandHolderIdiom. These subscriptions are therefore made once and never
        /// removed.
        /// </summary>
        private OfferwallAd()
        {
            // Client events are re-raised with the client's sender and args, and the ?. operator
            // skips the call when nothing is subscribed.
            client.OnOpened += OfferwallAd_onOpened;
            client.OnClosed += OfferwallAd_onClosed;
            client.OnFailedToShow += OnOfferwallFailedToShow;
            client.OnOpenedBackground += (sender, args) => OnOpenedBackground?.Invoke(sender, args);
            client.OnClosedBackground += OfferwallAd_onClosedBackground;
            client.OnFailedToShowBackground += (sender, args) => OnFailedToShowBackground?.Invoke(sender, args);
        }

        #region Native Event Handler

        /// <summary>
        /// Occurs when the offerwallAd has opened
        /// </summary>
        public event EventHandler<ShowResult> OnOpened;
        /// <summary>
        /// Occurs when the offerwallAd has closed
        /// </summary>
        public event EventHandler<ShowResult> OnClosed;
        /// <summary>
        /// Occurs when an offerwallAd failed to show
        /// </summary>
        public event EventHandler<ShowFailure> OnFailedToShow;

        /// <summary>
        /// Occurs when the offerwallAd has opened with background life cycle
        /// </summary>
        public event EventHandler<ShowResult> OnOpenedBackground;
        /// <summary>
        /// Occurs when the offerwallAd has closed with background life cycle
        /// </summary>
        public event EventHandler<ShowResult> OnClosedBackground;
        /// <summary>
        /// Occurs when an offerwallAd failed to show with background life cycle
        /// </summary>
        public event EventHandler<ShowFailure> OnFailedToShowBackground;

        #endregion

        public static OfferwallAd Instance
        {
            get
            {
                return InitializationOnDemandHolderIdiom.SingletonInstance;
            }
        }

        public bool Show(String unitId)
        {
            // Returns the client's answer unchanged; the sample logs false as a duplicate request.
            return client.Show(unitId);
        }

        private void OfferwallAd_onOpened(object sender, ShowResult args)
        {
            OnOpened?.Invoke(sender, args);
        }

        private void OfferwallAd_onClosed(object sender, ShowResult args)
        {
            OnClosed?.Invoke(sender, args);
        }

        private void OnOfferwallFailedToShow(object sender, ShowFailure args)
        {
            OnFailedToShow?.Invoke(sender, args);
        }

        private void OfferwallAd_onClosedBackground(object sender, ShowResult args)
        {
            OnClosedBackground?.Invoke(sender, args);
        }

        /// <summary>
        /// The runtime runs this type's initializer once, thread-safely, no later than the first
        /// read of SingletonInstance through Instance.
        /// </summary>
        private static class InitializationOnDemandHolderIdiom
        {
            public static readonly OfferwallAd SingletonInstance = new OfferwallAd();
        }
    }
}
