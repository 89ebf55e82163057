/*
 * Switches every button component on this object on or off and tints a list of widgets to match.
 * Enable sets isEnabled on each UIButton and on a UIImageButton if one is present. Its final
 * assignment leaves the object's Collider enabled equal to the flag. It then applies enableColor
 * or disableColor to each non-null widget.
 */
using UnityEngine;

namespace EVDALIX.UI
{
    ///게임 버튼에 on off color 를 지정해준다.
    [AddComponentMenu("EVDALIX/GUI/Buttons Color")]
    public class UIButtonsColor : UIBaseWidget
    {
        [SerializeField]
        protected UIWidget[] widgets;
        [SerializeField]
        protected Color enableColor = Color.white;
        [SerializeField]
        protected Color disableColor = Color.gray;

        /// <summary>
        /// The collider is written several times, but the assignment after both button blocks runs
        /// last, so it decides the final state.
        /// </summary>
        public void Enable(bool enabled)
        {
            UIButton[] buttons = null;
            UIImageButton uiImageButton = null;

            UIButton[] componentets = GetComponents<UIButton>();
            buttons = componentets;

            if (componentets != null && buttons.Length > 0)
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    UIButton button = buttons[i];
                    if (GetComponent<Collider>() != null)
                        GetComponent<Collider>().enabled = !enabled;

                    button.isEnabled = enabled;
                }
            }

            if ((uiImageButton = GetComponent<UIImageButton>()) != null)
            {
                if (GetComponent<Collider>() != null)
                    GetComponent<Collider>().enabled = !enabled;
                uiImageButton.isEnabled = enabled;
            }


            if (GetComponent<Collider>() != null)
                GetComponent<Collider>().enabled = enabled;
            if (enabled) SetWidgetsColor(this.enableColor);
            else SetWidgetsColor(this.disableColor);

        }



        /// <summary>
        /// Can be called on its own to tint the widgets without changing any button or collider
        /// state.
        /// </summary>
        public void SetWidgetsColor(Color color)
        {
            if (widgets != null)
            {
                for (int i = 0; i < widgets.Length; i++)
                {
                    if (widgets[i] != null)
                    {
                        widgets[i].color = color;
                    }
                }
            }
        }
    }
}
