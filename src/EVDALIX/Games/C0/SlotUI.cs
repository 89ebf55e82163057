/*
 * A panel that other code shows or hides. Show acts only when the requested state differs from the
 * current one, and plays the UI.Open clip when showing. Reset hides the panel.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Games.C0
{
    [AddComponentMenu("EVDALIX/SLOTS/C0/C000/UI")]
    public class SlotUI : UIBaseWidget
    {
        [SerializeField] protected Animation showingFx;

        public void Reset()
        {
            gameObject.SetActive(false);
        }

        #region For Outside

        public void Show(bool show = true)
        {
            if (show != gameObject.activeSelf)
            {
                CommonTools.SetActive(gameObject, show);

                if (show)
                {
                    if (showingFx != null)
                        showingFx.Play("UI.Open");
                }
            }
        }

        #endregion
    }
}
