/*
 * Draws one gift row. Setting Data stores the gift and redraws every assigned widget, and a
 * localization settings change redraws it again. A claim click disables the button and raises an
 * event that carries the handler's name. Remove greys the reward, switches the button text, plays
 * the claim effect and disables the button. Disabling the row while the claim object is shown puts
 * the reward widgets back and hides the claim object.
 */
using System.Reflection;
using EVDALIX.DataPool;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupInventoryGiftListViewItem : UIListViewItem
    {
        #region Editor

        // Title

        [SerializeField]
        private UILabel title = null;

        // Contents

        [SerializeField]
        private UILabel contents = null;

        // Reward

        [SerializeField]
        private UILabel reward = null;
        [SerializeField]
        private UISprite rewardIcon = null;

        // Type

        [SerializeField]
        private UISprite type = null;
        /// <summary>
        /// The type sprite is named by this prefix followed by the gift's Type, so a Type of 2
        /// gives "typeof-2".
        /// </summary>
        [SerializeField]
        private string typePrefix = "typeof-";

        // Expire Date

        [SerializeField]
        private UILabel expireDate = null;

        // Button

        [SerializeField]
        private Color disableColor = Color.gray;
        [SerializeField]
        private GameObject button = null;
        [SerializeField]
        private GameObject claim = null;
        [SerializeField]
        private Animation claimFX = null;

        #endregion

        // Public

        private GiftData data;
        /// <summary>
        /// Every assignment calls Refresh, so assigning the updated gift again is how the list view
        /// redraws a row.
        /// </summary>
        public  GiftData Data
        {
            get { return data; }
            set
            {
                data = value;
                Refresh();
            }
        }

        #region Unity events

        private void OnDisable()
        {
            // The reset happens only while the claim object is showing, so the next time the row
            // is shown its reward label and icon are visible again.
            if(claim.activeSelf)
            {
                CommonTools.SetActive(reward, true);
                CommonTools.SetActive(rewardIcon, true);
                CommonTools.SetActive(claim, false);
            }
        }

        private void OnClickClaim()
        {
            // The button is disabled before the event is raised; the list view's ResetClaimButtons
            // turns it back on.
            EnableClaimButton(false);
            Event(MethodInfo.GetCurrentMethod().Name);
        }

        private void OnSettings(SettingSystem.SettingTypes type)
        {
            if (type == SettingSystem.SettingTypes.Localization)
            {
                Refresh();
            }
        }

        #endregion

        #region Public events

        public override void Refresh()
        {
            // Each widget is optional and skipped when unassigned, but data itself is read without
            // a check, so Data must be set before Refresh runs.
            if (title != null)
            {
                title.text = data.Title;
            }

            if (contents != null)
            {
                contents.text = data.Contents;
            }

            if (reward != null)
            {
                reward.text = CommonTools.MoneyFormatPMCR(data.Reward, false, true);
            }

            if (type != null)
            {
                type.spriteName = typePrefix + Data.Type;
            }

            if (expireDate != null)
            {
                // The remaining time is ExpireDate minus the client's record of server time,
                // formatted short and placed into the localized expiry template.
                expireDate.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.INVENTORY.GIFT.ExpireDate"), CommonTools.DisplayShortTime(data.ExpireDate - ClientInfo.Instance.ServerTime, false));
            }

            OnUpdateButtonText();
        }

        private void OnUpdateButtonText()
        {
            // The button reads "claim" while the pool still holds this serial and "claimed" once
            // it does not; Remove calls this method after the pool drops the gift.
            if(GiftInfo.Instance.FindInfo(data.Serial) != null)
            {
                button.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.INVENTORY.GIFT.Claim.Button");
            }
            else
            {
                button.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.INVENTORY.GIFT.Claimed.Button");
            }
        }

        public void Remove()
        {
            if(reward != null)
            {
                reward.color = disableColor;
            }

            if(rewardIcon != null)
            {
                rewardIcon.color = disableColor;
            }

            OnUpdateButtonText();

            // The claim effect animation plays, and the button is then disabled so the greyed row
            // cannot be claimed again.
            float time = CommonTools.PlayAnimation(claimFX, 1f);
            CommonTools.SetButtonEnable(button, false);
        }

        public void EnableClaimButton(bool value)
        {
            CommonTools.SetButtonEnable(button, value);
        }

        #endregion
    }
}
