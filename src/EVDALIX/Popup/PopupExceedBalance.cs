/*
 * Reports the balance limit and the extra balance, refreshing both labels whenever asset info
 * updates while the popup is enabled. SetupUI shows the exit button only in game and the item
 * button otherwise. Exit leaves the game through the reserve exit when in game and closes the
 * popup elsewhere. Closing always asks the server for fresh asset data.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupExceedBalance : PopupBaseLayout<PopupExceedBalance>
    {
        [SerializeField]
        private UILabel balanceLimit = null;

        [SerializeField]
        private UILabel balanceExceed = null;

        [SerializeField]
        private GameObject exitButton = null;

        [SerializeField]
        private GameObject itemButton = null;

        /// <summary>
        /// This static value is shared by all instances and is set back to true whenever the
        /// session enters InGame or InLobby.
        /// </summary>
        static bool showState = true;

        public static PopupExceedBalance Create(bool showForce = false)
        {
            return null;
        }

        protected override void Awake()
        {
            Session.Instance.ActionChangeState += (state) =>
            {
                if (state == Session.State.InGame || state == Session.State.InLobby)
                    showState = true;
            };
        }

        public void Initialize()
        {
            SetupUI();
        }

        private void SetupUI()
        {
            // In game the exit button shows and the item button hides; in any other state it is
            // the reverse.
            bool showExit = Session.Instance.CurrentState == Session.State.InGame;
            CommonTools.SetActive(exitButton, showExit);
            CommonTools.SetActive(itemButton, !showExit);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Singleton<DataPool.MyInfo>.Instance.ActionUpdateAssetInfo += OnUpdateAssetInfo;
            // The immediate call fills the labels with current values before any update arrives.
            OnUpdateAssetInfo();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Singleton<DataPool.MyInfo>.Instance.ActionUpdateAssetInfo -= OnUpdateAssetInfo;
        }

        void OnUpdateAssetInfo()
        {
            // The null checks let a prefab leave out either label.
            if (balanceLimit != null)
            {
                balanceLimit.text = CommonTools.MoneyFormat(Singleton<DataPool.MyInfo>.Instance.Asset.BalanceLimit, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
            }

            if (balanceExceed != null)
            {
                balanceExceed.text = CommonTools.MoneyFormat(Singleton<DataPool.MyInfo>.Instance.Asset.BalanceExtra, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
            }
        }

        void OnClickExit()
        {
            // The state is read again at click time because it may have changed since SetupUI ran.
            if (Session.Instance.CurrentState == Session.State.InGame)
            {
                Games.GameMain.Instance.ExitGame(ELTATEC.Room.EXIT_TYPE.RESERVE_EXIT);
            }
            else
            {
                Close();
            }
        }

        void OnClickShowItem()
        {
            Application.OpenURL(Singleton<DataPool.ConfigInfo>.Instance.FindInfo("url.premium_item"));
        }

        public override void Close()
        {
            base.Close();

            // The asset request runs after the base close, on every close, including closes from
            // OnClickExit outside a game.
            SingletonNetwork<SessionService>.Instance.Request("/user_asset", "{}");
        }
    }
}
