/*
 * Mirrors the featured game data pool as a list of items. It subscribes on enable, rebuilds at
 * once, and patches single items on add, update and remove by serial. Selecting an item opens the
 * game and logs a tracking click.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
    public sealed class PopupFeaturedGameListView : UIListView<PopupFeaturedGameListViewItem>
    {
        void OnEnable()
        {
            Singleton<FeaturedGameInfo>.Instance.ActionAssign += OnAssignInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionAdd += OnAddInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionRemove += OnRemoveInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionUpdate += OnUpdateInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionClear += OnClearInfo;

            OnAssignInfo();
        }

        void OnDisable()
        {
            Singleton<FeaturedGameInfo>.Instance.ActionAssign -= OnAssignInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionAdd -= OnAddInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionRemove -= OnRemoveInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionUpdate -= OnUpdateInfo;
            Singleton<FeaturedGameInfo>.Instance.ActionClear -= OnClearInfo;
        }

        public PopupFeaturedGameListViewItem FindItem(int serial)
        {
            // Each item is cast and its Data read without checks, so every item in ItemList must
            // be this type with Data set.
            UIListViewItem item = ItemList.Find(listItem => ((listItem as PopupFeaturedGameListViewItem).Data).Serial == serial);
            return item as PopupFeaturedGameListViewItem;
        }

        private void OnAssignInfo()
        {
            Clear(false);

            foreach (FeaturedGameData data in Singleton<FeaturedGameInfo>.Instance.FeaturedGameDatas.Values)
            {
                PopupFeaturedGameListViewItem item = AddItem(false);
                if (item != null)
                {
                    item.Data = data;
                }
            }

            // The position is reset before Reposition so a rebuilt list lays out from its starting
            // position.
            ResetPosition();
            Reposition();
        }

        private void OnAddInfo(FeaturedGameData data)
        {
            PopupFeaturedGameListViewItem item = AddItem(true);
            if (item != null)
            {
                item.Data = data;
            }
        }

        private void OnUpdateInfo(FeaturedGameData data)
        {
            PopupFeaturedGameListViewItem item = FindItem(data.Serial);
            if (item == null)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can't find item: " + data.Serial);
                return;
            }

            item.Data = data;
        }

        private void OnRemoveInfo(int serial)
        {
            PopupFeaturedGameListViewItem item = FindItem(serial);
            if (item == null)
            {
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can't find item: " + serial);
                return;
            }

            bool result = RemoveItem(item, true);
        }

        private void OnClearInfo()
        {
            Clear(true);
        }

        protected override void OnSelectItem(PopupFeaturedGameListViewItem item)
        {
            base.OnSelectItem(item);

            // LaunchURL wins over AppID; when both are empty nothing opens, but the click is still
            // logged.
            if (!string.IsNullOrEmpty(item.Data.LaunchURL))
            {
                Tools.CommonTools.OpenURL(item.Data.LaunchURL, item.Data.InstallCode);
            }
            else if (!string.IsNullOrEmpty(item.Data.AppID))
            {
                Tools.CommonTools.OpenApp(item.Data.AppID, item.Data.InstallCode);
            }

            SingletonNetwork<SessionAuth>.Instance.LogTrackingEvent(item.Data.TrackingCatagory, "CLICK");
        }
    }
}
