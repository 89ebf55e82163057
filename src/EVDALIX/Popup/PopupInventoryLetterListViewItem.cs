/*
 * Draws one letter row. Setting Data stores the letter and redraws the assigned widgets, and a
 * localization settings change redraws it again. View and delete clicks raise events that carry
 * the handler's name; delete first disables its own button.
 */
using System.Reflection;
using EVDALIX.DataPool;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupInventoryLetterListViewItem : UIListViewItem
    {
        #region Editor

        // Type

        [SerializeField]
        private UISprite type = null;

        // Title

        [SerializeField]
        private UILabel title = null;

        // Sub title

        [SerializeField]
        private UILabelEllipsis subTitle = null;

        // Sender

        [SerializeField]
        private UILabel sender = null;

        // Receive date

        [SerializeField]
        private UILabel receiveDate = null;

        // Delete button

        [SerializeField]
        private GameObject deleteButton = null;

        #endregion

        // Public

        private LetterData data;
        public  LetterData Data
        {
            get { return data; }
            set
            {
                data = value;
                Refresh();
            }
        }

        #region Unity events

        private void OnClickView()
        {
            Event(MethodInfo.GetCurrentMethod().Name);
        }

        private void OnClickDelete()
        {
            // The delete button is disabled before the event is raised; nothing shown here turns
            // it back on.
            CommonTools.SetButtonEnable(deleteButton, false);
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
            if(type != null)
            {
                // The current sprite name is kept up to and including its last '-', then the type
                // and a read flag are added: "mail-30" with Type 2, unread, becomes "mail-20". A
                // name with no '-' leaves an empty prefix.
                var spriteName = type.spriteName.Substring(0, type.spriteName.LastIndexOf('-') + 1);
                type.spriteName = spriteName + data.Type + (data.Read ? "1" : "0");
                // Resizes the sprite to the newly chosen image, since the type and read variants
                // can differ in size.
                type.MakePixelPerfect();
            }
            
            if(sender != null)
            {
                sender.text = data.Sender;
            }

            if (title != null)
            {
                title.text = data.Title;
            }

            if (subTitle != null)
            {
                subTitle.text = data.SubTitle;
            }

            if (receiveDate != null)
            {
                // The receive date is shown inside parentheses, for example "(text)" where the
                // text comes from TimeToString.
                receiveDate.text = string.Format("({0})", CommonTools.TimeToString(data.ReceiveDate));
            }
        }

        #endregion
    }
}
