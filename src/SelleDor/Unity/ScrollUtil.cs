/*
 * Scrolls a scroll view and its scrollbar to the bottom, forcing a canvas layout before and after
 * so positions use the current content size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelleDor.Unity
{
    public class ScrollUtil
    {
        public static void ScrollEnd(ScrollRect scrollRect, Scrollbar scrollbar)
        {
            Canvas.ForceUpdateCanvases();
            
            scrollbar.value = 0;
            scrollRect.verticalNormalizedPosition = 0;
            scrollRect.velocity = new Vector2(0, 1000);
            
            Canvas.ForceUpdateCanvases();
        }
    }
}
