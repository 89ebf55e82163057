/*
 * Shows the exit popup, which offers a quit button and a banner for one randomly chosen featured
 * game. Create logs an impression first; on the PCS service it shows a quit confirmation message
 * instead and returns null, otherwise it builds this layout. Awake asks the server for featured
 * games only when the pool is empty. While enabled, the popup follows server replies, pool
 * assignments and other popups opening, and it picks a banner right away. OnDisable removes the
 * same three handlers, so this order must stay paired.
 */
using EVDALIX.DataPool;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupEpilogue : PopupBaseLayout<PopupEpilogue>
    {
        [SerializeField]
        private global::EVDALIX.UI.UIWWWTexture banner = null;

        private FeaturedGameData gameData = null;

        public static PopupEpilogue Create()
        {
            SingletonNetwork<SessionAuth>.Instance.LogTrackingEvent("mg_631_g_e", "IMP");

            if (Singleton<ClientInfo>.Instance.ServiceType == ClientInfo.Service.PCS)
            {
                PopupMessage popup = PopupMessage.Create("PCS.ApplicationQuit.Title", "PCS.ApplicationQuit.Message",
                    0.0f, PopupMessage.Type.OkCancel, UIWidget.Pivot.Center);
                // The handler detaches itself first, so any later command from the same message
                // does nothing; Ok quits, and every other command only dismisses the message.
                popup.ActionCommand = command =>
                {
                    popup.ActionCommand = null;

                    if (command == PopupMessage.Command.Ok)
                    {
                        Application.Quit();
                    }
                };

                // Callers get null on PCS, so they must not touch the result there.
                return null;
            }
            else
            {
                PopupEpilogue popup = PopupBaseLayout<PopupEpilogue>.OnCreate("POPUP.Epilogue");
                popup.Initialize();
                return popup;
            }
        }

        public void Initialize()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            SetupData();
        }

        private void SetupData()
        {
            // The request only goes out when the pool is empty; the reply hides the spinner in
            // OnGetFeaturedGameInfo, while the data itself comes in through the pool's
            // ActionAssign.
            if (Singleton<FeaturedGameInfo>.Instance.FeaturedGameDatas.Count == 0)
            {
                ShowLoading(true);
                SingletonNetwork<SessionService>.Instance.Request("/featured_game", "{}");
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            SingletonNetwork<SessionService>.Instance.ActionFeaturedGameInfo += OnGetFeaturedGameInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionAssign += OnAssignFeaturedGameInfo;
            SingletonNetwork<PopupBaseSystem>.Instance.ActionPopupShowing += OnPopupShowing;

            // Running the assign handler once now shows a banner at once when the pool already
            // holds data, instead of waiting for the next assignment.
            OnAssignFeaturedGameInfo();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            SingletonNetwork<SessionService>.Instance.ActionFeaturedGameInfo -= OnGetFeaturedGameInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionAssign -= OnAssignFeaturedGameInfo;
            SingletonNetwork<PopupBaseSystem>.Instance.ActionPopupShowing -= OnPopupShowing;
        }

        private void OnPopupShowing(string popup, bool show)
        {
            if (show)
            {
                // The name comparison closes this popup when any other popup, with a different
                // GameObject name, starts showing.
                if (base.gameObject.name != popup)
                {
                    Close();
                }
            }
        }

        private void OnGetFeaturedGameInfo(object msg)
        {
            // Only the loading indicator is handled here, since the banner is chosen in
            // OnAssignFeaturedGameInfo.
            ShowLoading(false);
        }

        private void OnAssignFeaturedGameInfo()
        {
            // Cleared first, so an empty pool leaves no stale game behind for OnClickBanner.
            gameData = null;

            if (Singleton<FeaturedGameInfo>.Instance.FeaturedGameDatas.Count > 0)
            {
                int index = 0;
                // Range with int bounds leaves out the maximum, so a Count of 3 gives 0, 1 or 2;
                // the loop then walks Values until it reaches that position.
                int indexRandom = UnityEngine.Random.Range(0, Singleton<FeaturedGameInfo>.Instance.FeaturedGameDatas.Count);

                foreach (FeaturedGameData data in Singleton<FeaturedGameInfo>.Instance.FeaturedGameDatas.Values)
                {
                    if (indexRandom == index)
                    {
                        gameData = data;
                        banner.Load(gameData.LargeImageURL);
                        break;
                    }

                    index++;
                }
            }
        }

        void OnClickExit()
        {
            SingletonNetwork<SessionAuth>.Instance.LogTrackingEvent("mg_631_g_e_ok", "CLICK");
            Application.Quit();
        }

        void OnClickClose()
        {
            SingletonNetwork<SessionAuth>.Instance.LogTrackingEvent("mg_631_g_e_cancel", "CLICK");
            Close();
        }

        void OnClickBanner()
        {
            // gameData is null when the pool was empty, and then a click does nothing and logs
            // nothing.
            if (gameData != null)
            {
                CommonTools.OpenApp(gameData.AppID, gameData.EndingInstallCode);
                SingletonNetwork<SessionAuth>.Instance.LogTrackingEvent(gameData.EndingTrackingCatagory, "CLICK");
            }
        }
    }
}
