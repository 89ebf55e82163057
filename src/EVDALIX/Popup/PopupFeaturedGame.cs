/*
 * Featured game popup that requests featured game data on Awake when the pool is empty and shows a
 * loading indicator. While enabled it listens for the server's reply and hides the indicator; the
 * handler is removed in OnDisable.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
    public sealed class PopupFeaturedGame : PopupBaseLayout<PopupFeaturedGame>
    {
        public static PopupFeaturedGame Create()
        {
            PopupFeaturedGame popup = PopupBaseLayout<PopupFeaturedGame>.OnCreate("POPUP.FeaturedGame");
            popup.Initialize();
            return popup;
        }

        protected override void Awake()
        {
            base.Awake();
            SetupData();
        }

        public void Initialize()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SingletonNetwork<SessionService>.Instance.ActionFeaturedGameInfo += OnGetFeaturedGameInfo;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            SingletonNetwork<SessionService>.Instance.ActionFeaturedGameInfo -= OnGetFeaturedGameInfo;
        }

        private void SetupData()
        {
            if (Singleton<FeaturedGameInfo>.Instance.FeaturedGameDatas.Count == 0)
            {
                ShowLoading(true);
                SingletonNetwork<SessionService>.Instance.Request("/featured_game", "{}");
            }
        }

        private void OnGetFeaturedGameInfo(object msg)
        {
            // Any reply hides the indicator, whatever its content.
            ShowLoading(false);
        }
    }
}
