/*
 * Mirrors the event data pool as a list of banner items. While enabled it follows the pool's
 * assign, add, remove, update and clear events, and it rebuilds at once on enable. An assign
 * rebuilds the whole list and fills it up with placeholder items. Update and remove find their
 * item by serial. Selecting an item passes its data to PopupEvent.ShowLink.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
    public sealed class PopupEventListView : UIListView<PopupEventListViewItem>
    {
        [SerializeField]
        private GameObject defaultPrefab = null;

        [SerializeField]
        private int defaultItemCount = 3;

        void OnEnable()
        {
            Singleton<EventInfo>.Instance.ActionAssign += OnAssignInfo;
            Singleton<EventInfo>.Instance.ActionAdd += OnAddInfo;
            Singleton<EventInfo>.Instance.ActionRemove += OnRemoveInfo;
            Singleton<EventInfo>.Instance.ActionUpdate += OnUpdateInfo;
            Singleton<EventInfo>.Instance.ActionClear += OnClearInfo;

            OnAssignInfo();
        }

        void OnDisable()
        {
            Singleton<EventInfo>.Instance.ActionAssign -= OnAssignInfo;
            Singleton<EventInfo>.Instance.ActionAdd -= OnAddInfo;
            Singleton<EventInfo>.Instance.ActionRemove -= OnRemoveInfo;
            Singleton<EventInfo>.Instance.ActionUpdate -= OnUpdateInfo;
            Singleton<EventInfo>.Instance.ActionClear -= OnClearInfo;
        }

        public PopupEventListViewItem FindItem(string serial)
        {
            // Only items of this type with non-null Data can match, so placeholder items are
            // skipped; the method returns null when no serial matches.
            UIListViewItem item = ItemList.Find(listItem => listItem is PopupEventListViewItem && (listItem as PopupEventListViewItem).Data != null && (listItem as PopupEventListViewItem).Data.Serial == serial);
            return item as PopupEventListViewItem;
        }

        private void OnAssignInfo()
        {
            Clear(false);

            foreach (EventData data in Singleton<EventInfo>.Instance.EventDatas.Values)
            {
                // Events without an image URL get no list item.
                if (string.IsNullOrEmpty(data.ImageURL))
                {
                    continue;
                }

                PopupEventListViewItem item = AddItem(false);
                if (item != null)
                {
                    item.Data = data;
                }
            }

            // Placeholders make up the gap to defaultItemCount, measured against the pool's total
            // count. For example, 3 with 1 event adds 2 defaultPrefab items, and 3 or more events
            // add none.
            int defaultItemCounter = defaultItemCount;

            while (defaultItemCounter > Singleton<EventInfo>.Instance.EventDatas.Values.Count)
            {
                PopupEventListViewItem item = AddItem(false, defaultPrefab);
                if (item != null)
                {
                    // Null Data makes the item's Refresh disable its button.
                    item.Data = null;
                }

                defaultItemCounter--;
            }

            Reposition();
        }

        private void OnAddInfo(EventData data)
        {
            PopupEventListViewItem item = AddItem(true);

            if (item != null)
            {
                item.Data = data;
            }
        }

        private void OnUpdateInfo(EventData data)
        {
            PopupEventListViewItem item = FindItem(data.Serial);
            if (item == null)
            {
                // This warns and returns instead of throwing when no item carries the serial.
                Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can't find item: " + data.Serial);
                return;
            }

            item.Data = data;
        }

        private void OnRemoveInfo(string serial)
        {
            PopupEventListViewItem item = FindItem(serial);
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

        protected override void OnSelectItem(PopupEventListViewItem item)
        {
            base.OnSelectItem(item);

            // The base selection handling runs first, then the event's link opens from its data.
            PopupEvent.ShowLink(item.Data);
        }
    }
}
