/*
 * Closing this popup also requests /user_asset, so asset data is fetched again afterward; Create
 * returns null and opens nothing.
 */
namespace EVDALIX.Popup
{
    using UnityEngine;
    using EVDALIX.Tools;

    public sealed class PopupSafeBoxExpired : PopupBaseLayout<PopupSafeBoxExpired>
    {
        public PopupSafeBoxExpired()
        { }


        public static PopupSafeBoxExpired Create()
        {
            return null;
        }

        public override void Close()
        {
            base.Close();

            SingletonNetwork<SessionService>.Instance.Request("/user_asset", "{}");
        }
    }
}
