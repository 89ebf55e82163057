/*
 * Shows a generic OK notice about exceeding the balance instead of its own layout, and returns
 * null to the caller.
 */
using UnityEngine;

namespace EVDALIX.Popup
{
    public sealed class PopupExceedRewards : PopupBaseLayout<PopupExceedRewards>
    {
        public static PopupExceedRewards Create()
        {
            PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.OverBalance",
                10, PopupMessage.Type.Ok, UIWidget.Pivot.Center);

            return null;
        }
    }
}
