/*
 * Shows a popup for the first qualifying entry in the PromotionInfo queue. Entries that fail the
 * display check are removed until one passes or the queue is empty. An entry qualifies when State
 * is 0, Current has reached Max, Serial is non-empty, and it was not hidden for today's server
 * date through PlayerPrefs. Closing removes the shown entry. If the next head also qualifies, the
 * same popup is re-initialized and its show animation replayed instead of closing. Confirm clears
 * the whole queue first, so no further entry follows, and then opens the event link.
 */
using EVDALIX.DataPool;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupPromotion : PopupBaseLayout<PopupPromotion>
    {
        [SerializeField] string eventName = "Promotion Name";
        [SerializeField] UILabel messageText;
        [SerializeField] UICheckbox hideToday;
        [SerializeField] GameObject close;
        [SerializeField] GameObject confirm;

        PromotionData promotionData;

        public static PopupPromotion Create()
        {
            // Entries are read from the head. A rejected entry is removed from PromotionInfo, not
            // just skipped.
            PromotionData data = PromotionInfo.Instance.GetFirstData();
            if (data == null) { return null; }

            while (data != null)
            {
                // These are the same four conditions as in Close. Changing one set without the
                // other makes the first popup and the chained popups disagree.
                if (data.State == 0L &&
                    data.Current >= data.Max && 
                    string.IsNullOrEmpty(data.Serial) == false && 
                    IsHideToday(data) == false) { break; }

                PromotionInfo.Instance.Remove(data);
                data = PromotionInfo.Instance.GetFirstData();
                if (data == null) { return null; }
            }

            PopupPromotion popup = OnCreate("POPUP.Promotion");
            popup.Initialize(data);
            return popup;
        }

        /// <summary>
        /// The key is Type followed by "True" or "False" for completion. For example, Type
        /// "play_count" with Current 5 and Max 5 gives "play_countTrue", so the hide flag is kept
        /// apart per completion state.
        /// </summary>
        static string PromotionKey(PromotionData data) { return data.Type + (data.Current >= data.Max).ToString(); }

        static bool IsHideToday(PromotionData data)
        {
            string key = PlayerPrefs.GetString(PromotionKey(data), string.Empty);
            if (string.IsNullOrEmpty(key) == true) { return false; }

            // The stored value is the server date at hiding time. It matches only on that same
            // server date, so the hide lapses the next day without the key being deleted.
            if (ClientInfo.Instance.ServerTime.ToString("yyyyMMdd").Equals(key) == false) { return false; }

            return true;
        }

        static void SetHideToday(PromotionData data, bool hideToday)
        {
            if (hideToday == true) { PlayerPrefs.SetString(PromotionKey(data), ClientInfo.Instance.ServerTime.ToString("yyyyMMdd")); }
            else { PlayerPrefs.DeleteKey(PromotionKey(data)); }
        }

        #region 초기설정
        public string MessageText { set { if (messageText != null) { messageText.text = value; } } }

        public string CloseText
        {
            set
            {
                if (close != null)
                {
                    UILabel label = close.GetComponentInChildren<UILabel>();
                    if (label != null) { label.text = value; }
                }
            }
        }

        public string ConfirmText
        {
            set
            {
                if (confirm != null)
                {
                    UILabel label = confirm.GetComponentInChildren<UILabel>();
                    if (label != null) { label.text = value; }
                }
            }
        }

        public void Initialize(PromotionData data)
        {
            this.SetupData(data);
            this.SetupUI();
        }

        void SetupData(PromotionData data)
        {
            this.promotionData = data;
        }

        void SetupUI()
        {
            if (this.hideToday != null) { this.hideToday.isChecked = false; }

            // Labels are rewritten only for completed entries; for any other entry the prefab's
            // text stays.
            if (this.promotionData.Current >= this.promotionData.Max)
            {
                // The message key uses EVERYDAY1 for "play_count" and EVERYDAY2 for any other
                // Type, and Current fills the {0} slot of the localized text.
                int type = 2;
                if (this.promotionData.Type.CompareTo("play_count") == 0)
                {
                    type = 1;
                }
                string key = string.Format("POPUP.MESSAGE.PROMOTION.EVERYDAY{0}.DONE", type);
                MessageText = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize(key), this.promotionData.Current);
                ConfirmText = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.PROMOTION.GetReward");
                CloseText = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.PROMOTION.Close");
            }
        }
        #endregion

        public override void Close()
        {
            // The shown entry is removed before reading the head again, otherwise GetFirstData
            // would return the same entry.
            PromotionInfo.Instance.Remove(this.promotionData);
            
            this.promotionData = PromotionInfo.Instance.GetFirstData();
            if ((this.promotionData != null) && 
                (this.promotionData.State == 0L) && 
                (this.promotionData.Current >= this.promotionData.Max) && 
                (string.IsNullOrEmpty(this.promotionData.Serial) == false) && 
                (IsHideToday(this.promotionData) == false))
            {
                Initialize(promotionData);
                bool play = this.animationFX.target.Play(this.animationFX.show.name);
                return;
            }
            base.Close();
        }

        #region UI Events
        void OnClickConfirm()
        {
            // The queue is emptied first, so the Close that follows finds no next entry and really
            // closes.
            PromotionInfo.Instance.Clear();
            
            Close();
            PopupEvent.ShowLink(eventName);
        }

        void OnClickHideToday()
        {
            // Unchecking deletes the key, which undoes the hide at once.
            if (hideToday != null) { SetHideToday(this.promotionData, hideToday.isChecked); }
        }
        #endregion
    }
}
