/*
 * Plays an assigned SoundPlayer when an input event matches the single trigger chosen in the
 * inspector. Hover maps to OnMouseOver or OnMouseOut, and press maps to OnPress or OnRelease. A
 * disabled component or a missing soundPlayer plays nothing.
 */
using UnityEngine;

namespace EVDALIX.UI
{
    [AddComponentMenu("EVDALIX/GUI/Button Sound Player")]
    public class UIButtonSoundPlayer : UIBaseWidget
    {
        [SerializeField]
        private SoundPlayer soundPlayer;

        [SerializeField]
        private Trigger trigger;


        protected virtual void OnHover(bool isOver)
        {
            if (enabled)
            {
                // When isOver is true only OnMouseOver matches, and when it is false only
                // OnMouseOut matches, so one handler serves both edges.
                if (isOver ? (trigger == Trigger.OnMouseOver) :
                    (trigger == Trigger.OnMouseOut))
                {
					if (soundPlayer != null)
                    {
						soundPlayer.Play();
                    }
                }
            }
        }

        protected virtual void OnPress(bool isPressed)
        {

            if (enabled)
            {
                if ((isPressed && trigger == Trigger.OnPress) ||
                    (!isPressed && trigger == Trigger.OnRelease))
                {
					if (soundPlayer != null)
                    {
						soundPlayer.Play();
                    }
                }
            }
        }


        protected virtual void OnClick()
        {
            if (enabled)
            {
                if (trigger == Trigger.OnClick)
                {
					if (soundPlayer != null)
                    {
						soundPlayer.Play();
                    }
                }
            }
        }


        /// <summary>
        /// Only one value can be chosen per component, so reacting to two events takes two
        /// components.
        /// </summary>
        public enum Trigger
        {
            OnClick,
            OnMouseOver,
            OnMouseOut,
            OnPress,
            OnRelease,
        }
    }
}
