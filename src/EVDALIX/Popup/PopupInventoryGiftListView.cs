/*
 * Keeps a scrolling list of gift rows in step with the shared gift pool. On enable it subscribes
 * to the pool's assign, add, remove, update and clear actions and rebuilds the rows from the pool;
 * on disable it unsubscribes. Each handler adds, redraws or greys out a row, and most then show or
 * hide the empty placeholder by row count. Rows sort newest-received first. When a drag spring
 * finishes, the inventory popup is asked for gifts with 0 or with the current row count, depending
 * on the spring target recorded at its start.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupInventoryGiftListView : UIListView<PopupInventoryGiftListViewItem>
    {
        #region Editor

        // Empty

        [SerializeField]
        private GameObject emptyObject = null;

        // Claim all

        [SerializeField]
        private GameObject claimAll = null;

        #endregion

        #region Unity events

        private void OnEnable()
        {
            // Subscribing comes before the rebuild below, so pool changes that fire after the
            // rebuild still reach this view.
            DataPool.GiftInfo.Instance.ActionAssign  += OnAssignInfo;
            DataPool.GiftInfo.Instance.ActionAdd     += OnAddInfo;
            DataPool.GiftInfo.Instance.ActionRemove  += OnRemoveInfo;
            DataPool.GiftInfo.Instance.ActionUpdate  += OnUpdateInfo;
            DataPool.GiftInfo.Instance.ActionClear   += OnClearInfo;

            // The view rebuilds at once, because the pool may have changed while the view was
            // disabled and not listening.
            OnAssignInfo();
        }

        private void OnDisable()
        {
            // These removals match the subscriptions in OnEnable, so the singleton pool no longer
            // calls handlers on a disabled view.
            DataPool.GiftInfo.Instance.ActionAssign  -= OnAssignInfo;
            DataPool.GiftInfo.Instance.ActionAdd     -= OnAddInfo;
            DataPool.GiftInfo.Instance.ActionRemove  -= OnRemoveInfo;
            DataPool.GiftInfo.Instance.ActionUpdate  -= OnUpdateInfo;
            DataPool.GiftInfo.Instance.ActionClear   -= OnClearInfo;
        }

        #endregion

        #region Events

        private void OnAssignInfo()
        {
            // Rows from the previous assignment are dropped before each pool entry gets a new row,
            // and Reposition runs once after the loop rather than once per row.
            Clear(false);

            foreach(var data in DataPool.GiftInfo.Instance.GiftDatas.Values)
            {
                var item = AddItem(false);

                // AddItem can return null, and that entry is then skipped, so the row count can
                // fall below the pool count; CheckEmpty goes by the row count.
                if(item != null)
                {
                    item.Data = data;
                }
            }

            Reposition();
            CheckEmpty();
        }

        private void OnAddInfo(DataPool.GiftData data)
        {
            var item = AddItem(false);

            if(item != null)
            {
                item.Data = data;
            }

            Reposition();
            CheckEmpty();
        }

        private void OnUpdateInfo(DataPool.GiftData data)
        {
            // An update for a serial with no row logs a warning and leaves the list as it is.
            var item = FindItem(data.Serial);
            
            if(item == null)
            {
                Warning(MethodInfo.GetCurrentMethod().Name + " > can't find item: " + data.Serial);
                return;
            }

            item.Data = data;

            CheckEmpty();
        }

        private void OnRemoveInfo(string serial)
        {
            var item = FindItem(serial);

            if(item == null)
            {
                Warning(MethodInfo.GetCurrentMethod().Name + " > can't find item: " + serial);
                return;
            }

            // The row is not taken out of ItemList: Remove only greys it, changes its button text
            // and disables its button, so the row count and the empty placeholder stay unchanged.
            item.Remove();
        }

        private void OnClearInfo()
        {
            Clear();
            CheckEmpty();
        }

        #endregion
        #region Overridable

        public override void OnSort()
        {
            // The comparison is negated, so later ReceiveDate values sort first: with dates 5 and
            // 3, CompareTo gives 1, which becomes -1 and puts 5 ahead. The cast assumes every row
            // is a gift item.
            ItemList.Sort(
                delegate(UIListViewItem a, UIListViewItem b)
                {
                    var ltDate = (a as PopupInventoryGiftListViewItem).Data.ReceiveDate;
                    return ltDate.CompareTo((b as PopupInventoryGiftListViewItem).Data.ReceiveDate) * -1;
                }
            );
        }

        /// <summary>
        /// Holds the target of the last spring that started; OnStartSpring writes it and
        /// OnFinishSpring reads it.
        /// </summary>
        private Vector3 springTarget = Vector3.zero;

        public override void OnStartSpring(SpringPanel springPanel)
        {
            springTarget = springPanel.target;
        }

        public override void OnFinishSpring()
        {
            // A negative target y sends 0; otherwise the current row count is sent, so with 20
            // rows the call is RequestGift(20).
            if (springTarget.y < 0f)
            {
                PopupBaseLayout<PopupInventory>.Instance.RequestGift(0);
            }
            else
            {
                PopupBaseLayout<PopupInventory>.Instance.RequestGift(ItemList.Count);
            }
        }

        #endregion

        public PopupInventoryGiftListViewItem FindItem(string serial)
        {
            // A linear search that returns the first row whose gift serial matches, or null when
            // none does.
            var item = ItemList.Find(delegate(UIListViewItem listItem) { return (listItem as PopupInventoryGiftListViewItem).Data.Serial == serial; });
            return item as PopupInventoryGiftListViewItem;
        }

        public void ResetClaimButtons()
        {
            // Only rows whose serial is still in the pool get their claim button back; rows for
            // serials that have left the pool keep a disabled button.
            foreach(var data in DataPool.GiftInfo.Instance.GiftDatas.Values)
            {
                var item = FindItem(data.Serial);

                if(item != null)
                {
                    item.EnableClaimButton(true);
                }
            }
        }

        private void CheckEmpty()
        {
            CommonTools.SetActive(emptyObject, ItemList.Count == 0);
        }

        private void OnClickClaim(PopupInventoryGiftListViewItem item)
        {
            // The clicked row's serial is passed on to the inventory popup's claim request.
            PopupBaseLayout<PopupInventory>.Instance.ClaimGift(item.Data.Serial);
        }

        private void OnClickClaimAll()
        {
            PopupBaseLayout<PopupInventory>.Instance.ClaimGiftAll();
        }
    }
}
