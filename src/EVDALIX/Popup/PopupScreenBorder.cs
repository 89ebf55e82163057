/*
 * Keeps one screen-border popup on the top-most layer: Create reuses the active instance or builds
 * one, and Close does nothing.
 */
namespace EVDALIX.Popup
{
    using UnityEngine;
    using EVDALIX.Tools;

    public sealed class PopupScreenBorder : PopupBaseLayout<PopupScreenBorder>
    {
        public PopupScreenBorder()
        { }


        public static PopupScreenBorder Create()
        {
            PopupBaseSystem system = SingletonNetwork<PopupBaseSystem>.Instance;
            PopupLayer topLayer = system.TopMostLayer;
            bool alreadyActive = IsVisible;

            PopupScreenBorder popup = IsActive ? Instance : system.CreatePopup("POPUP.ScreenBorder") as PopupScreenBorder;
            // The second argument is true only when the border was not visible before this call.
            popup.Open(topLayer, !alreadyActive);
            return popup;
        }

        public override void Close()
        { }
    }
}
