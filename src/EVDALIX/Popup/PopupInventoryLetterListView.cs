/*
 * Keeps a scrolling list of letter rows in step with the shared letter pool. It subscribes to the
 * pool's five actions on enable and unsubscribes on disable, rebuilding all rows on enable and on
 * each assign. Add, update and remove change single rows found by serial, and a remove deletes the
 * row outright. Sorting puts notices first and then newest-received letters. A finished drag
 * spring asks the inventory popup for letters, and a view click hands the whole letter to the
 * popup.
 */
using System;
using System.Reflection;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupInventoryLetterListView : UIListView<PopupInventoryLetterListViewItem>
    {
        #region Editor

        // Empty

        [SerializeField]
        private GameObject emptyObject = null;

        #endregion

        #region Unity events

        private void OnEnable()
        {
            // Subscribing comes before the rebuild below, so pool changes after the rebuild still
            // reach this view.
            DataPool.LetterInfo.Instance.ActionAssign  += OnAssignInfo;
            DataPool.LetterInfo.Instance.ActionAdd     += OnAddInfo;
            DataPool.LetterInfo.Instance.ActionRemove  += OnRemoveInfo;
            DataPool.LetterInfo.Instance.ActionUpdate  += OnUpdateInfo;
            DataPool.LetterInfo.Instance.ActionClear   += OnClearInfo;

            // The view rebuilds at once, because the pool may have changed while the view was
            // disabled.
            OnAssignInfo();
        }

        private void OnDisable()
        {
            DataPool.LetterInfo.Instance.ActionAssign  -= OnAssignInfo;
            DataPool.LetterInfo.Instance.ActionAdd     -= OnAddInfo;
            DataPool.LetterInfo.Instance.ActionRemove  -= OnRemoveInfo;
            DataPool.LetterInfo.Instance.ActionUpdate  -= OnUpdateInfo;
            DataPool.LetterInfo.Instance.ActionClear   -= OnClearInfo;
        }

        #endregion

        #region Events

        private void OnAssignInfo()
        {
            // Old rows are dropped, one row is added per pool letter, and Reposition runs once
            // after the loop.
            Clear(false);

            foreach(var data in DataPool.LetterInfo.Instance.LetterDatas.Values)
            {
                var item = AddItem(false);

                // When AddItem returns null the letter gets no row, so CheckEmpty relies on the
                // row count rather than the pool count.
                if(item != null)
                {
                    item.Data = data;
                }
            }

            Reposition();

            CheckEmpty();
        }

        private void OnAddInfo(DataPool.LetterData data)
        {
            var item = AddItem(false);

            if(item != null)
            {
                item.Data = data;
            }

            Reposition();
            CheckEmpty();
        }

        private void OnUpdateInfo(DataPool.LetterData data)
        {
            // An update for an unknown serial logs a warning and changes nothing.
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

            // Unlike the gift list, the row is deleted from the list, so the empty placeholder is
            // checked again afterwards.
            RemoveItem(item);

            CheckEmpty();
        }

        private void OnClearInfo()
        {
            Clear();
        }

        #endregion
        #region Overridable

        public override void OnSort()
        {
            // A serial counts as a notice only when it starts with "notice-" (IndexOf returns 0).
            // "notice-1" against "gift-9" returns -1, so the notice comes first. Two notices, or
            // two non-notices, fall through to descending ReceiveDate.
            ItemList.Sort(
                delegate(UIListViewItem a, UIListViewItem b)
                {
                    var itemA = (a as PopupInventoryLetterListViewItem);
                    var itemB = (b as PopupInventoryLetterListViewItem);

                    bool isNoticeA = (itemA.Data.Serial.IndexOf("notice-") == 0);
                    bool isNoticeB = (itemB.Data.Serial.IndexOf("notice-") == 0);

                    if(isNoticeA && !isNoticeB)
                        return -1;

                    if (!isNoticeA && isNoticeB)
                        return 1;

                    var ltDate = itemA.Data.ReceiveDate;
                    return ltDate.CompareTo(itemB.Data.ReceiveDate) * -1;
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
            // A negative target y sends 0; otherwise the current row count is sent, so with 15
            // rows the call is RequestLetter(15).
            if (springTarget.y < 0f)
            {
                PopupBaseLayout<PopupInventory>.Instance.RequestLetter(0);
            }
            else
            {
                PopupBaseLayout<PopupInventory>.Instance.RequestLetter(ItemList.Count);
            }
        }

        #endregion

        public PopupInventoryLetterListViewItem FindItem(string serial)
        {
            // A linear search that returns the first row with a matching letter serial, or null
            // when none matches.
            var item = ItemList.Find(delegate(UIListViewItem listItem) { return (listItem as PopupInventoryLetterListViewItem).Data.Serial == serial; });
            return item as PopupInventoryLetterListViewItem;
        }

        private void CheckEmpty()
        {
            CommonTools.SetActive(emptyObject, ItemList.Count == 0);
        }

        private void OnClickView(PopupInventoryLetterListViewItem item)
        {
            // The whole letter data is passed on to the popup, not just its serial.
            PopupBaseLayout<PopupInventory>.Instance.ViewLetter(item.Data);
        }

    }
}
