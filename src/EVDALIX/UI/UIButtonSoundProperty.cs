/*
 * Plays a SoundProperty through the SoundSystem singleton when an input event matches the trigger
 * chosen in the inspector. The handlers follow the same matching rules as a hover, press or click
 * handler: nothing plays while the component is disabled. The property starts as a new
 * SoundProperty and can be replaced at runtime through the public accessor.
 */
using UnityEngine;

namespace EVDALIX.UI
{
    [AddComponentMenu("EVDALIX/GUI/Button Sound Property")]
    public class UIButtonSoundProperty : UIBaseWidget
    {
        /// <summary>
        /// This enum is declared separately from the one in UIButtonSoundPlayer, so the two types
        /// are not interchangeable even though their values match.
        /// </summary>
        public enum Trigger
        {
            OnClick,
            OnMouseOver,
            OnMouseOut,
            OnPress,
            OnRelease,
        }

        [SerializeField]
        protected Trigger trigger;

        [SerializeField]
        protected SoundProperty soundProperty = new SoundProperty();

        /// <summary>
        /// A replacement takes effect on the next matching event, because each handler reads the
        /// field when it plays.
        /// </summary>
        public SoundProperty SoundProperty
        {
            get
            {
                return soundProperty;
            }
            set
            {
                soundProperty = value;
            }
        }

        protected virtual void OnHover(bool isOver)
        {
            if (enabled)
            {
                if (isOver ? trigger == Trigger.OnMouseOver :
                    trigger == Trigger.OnMouseOut)
                {
                    SingletonNetwork<SoundSystem>.Instance.PlaySound(soundProperty);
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
                    SingletonNetwork<SoundSystem>.Instance.PlaySound(soundProperty);
                }
            }
        }


        protected virtual void OnClick()
        {
            if (enabled)
            {
                if (trigger == Trigger.OnClick)
                {
                    SingletonNetwork<SoundSystem>.Instance.PlaySound(soundProperty);
                }
            }
        }

    }
}
