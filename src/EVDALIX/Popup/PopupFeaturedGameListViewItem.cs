/*
 * Shows one featured game banner. Setting Data redraws it from Available and ImageURL, and a
 * PLUSE_IMG setting change redraws it too.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
    public sealed class PopupFeaturedGameListViewItem : UIListViewItem
    {
        [SerializeField]
        private global::EVDALIX.UI.UIWWWTexture banner = null;

        private FeaturedGameData data;

        public FeaturedGameData Data { get { return data; } set { data = value; Refresh(); } }

        private void OnSettings(SettingSystem.SettingTypes type)
        {
            if (type == SettingSystem.SettingTypes.PLUSE_IMG)
            {
                Refresh();
            }
        }

        public override void Refresh()
        {
            // Refresh reads Data without a null check, so Data must be set before any refresh.
            Tools.CommonTools.SetButtonEnable(gameObject, Data.Available);
            banner.Load(Data.ImageURL);
        }
    }
}
