/*
 * Shows one event banner. Setting Data redraws it: the button is enabled from Available and the
 * image loads from ImageURL. Null Data, as used for placeholders, disables the button and loads no
 * image. A PLUSE_IMG setting change also triggers a redraw.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
    public sealed class PopupEventListViewItem : UIListViewItem
    {
        [SerializeField]
        private global::EVDALIX.UI.UIWWWTexture banner = null;

        private EventData data;

        public EventData Data { get { return data; } set { data = value; Refresh(); } }

        private void OnSettings(SettingSystem.SettingTypes type)
        {
            if (type == SettingSystem.SettingTypes.PLUSE_IMG)
            {
                Refresh();
            }
        }

        public override void Refresh()
        {
            if (Data != null)
            {
                Tools.CommonTools.SetButtonEnable(gameObject, Data.Available);
                banner.Load(Data.ImageURL);
            }
            else
            {
                Tools.CommonTools.SetButtonEnable(gameObject, false);
            }
        }
    }
}
