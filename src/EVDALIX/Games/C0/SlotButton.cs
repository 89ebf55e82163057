/*
 * Gives a press button with an enabled state. Setting Enable turns the overLight object on or off
 * and swaps the click sound between the on and off clips. Awake applies the serialized value
 * through the same setter so that the visuals match. A press while enabled, with a function name
 * set, schedules OnButtonEvent after buttonMessageDelay. OnButtonEvent sends that function name to
 * the target object, with this button's GameObject as the argument.
 */
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/Button")]
	[ExecuteInEditMode]
	public class SlotButton : UIBaseWidget
	{
		[SerializeField]
		protected GameObject overLight;
		[SerializeField]
		protected UIButtonSoundProperty soundComponent;
		[SerializeField]
		protected AudioClip onClickSound;
		[SerializeField]
		protected AudioClip offClickSound;
		[SerializeField]
		protected GameObject buttonMessageTarget;
		[SerializeField]
		protected string buttonMessageFunctionName = string.Empty;
		[SerializeField]
		protected float buttonMessageDelay = 0.1f;
		[SerializeField]
		protected bool enable = true;

		// --------------------------------------------------------------------- 
		// Property
		// --------------------------------------------------------------------- 

		public bool Enable
		{
			get { return enable; }
			set
			{
				enable = value;
				// The overLight object shows only while the button is enabled.
				CommonTools.SetActive(overLight, enable);
				if(soundComponent != null)
					soundComponent.SoundProperty.AudioClip = enable == true ? onClickSound : offClickSound;
			}
		}

		// --------------------------------------------------------------------- 
		// MonoBehaviour methods
		// --------------------------------------------------------------------- 

		protected override void Awake()
		{
			base.Awake();

			// Runs the setter once so the light and sound match the serialized flag.
			Enable = enable;
		}

		protected virtual void Update()
		{
		}

		// --------------------------------------------------------------------- 
		// Event methods
		// --------------------------------------------------------------------- 

		protected void OnPress(bool isPressed)
		{
			// Only a press that goes down counts. The release call (isPressed false) and disabled
			// buttons are ignored.
			if(enable == false || isPressed == false)
				return;

			if(string.IsNullOrEmpty(buttonMessageFunctionName))
				return;
			// Cancelling before invoking means quick repeat presses within the delay send one
			// message, timed from the last press.
			CancelInvoke("OnButtonEvent");
			Invoke("OnButtonEvent", buttonMessageDelay);
		}

		protected void OnButtonEvent()
		{
			if(buttonMessageTarget == null)
				return;
			// DontRequireReceiver means a target with no matching method is skipped without an
			// error.
			buttonMessageTarget.SendMessage(buttonMessageFunctionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
