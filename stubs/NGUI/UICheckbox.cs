// Stand-in for NGUI 2.x UICheckbox: a checked state shown by the check sprite's alpha, radio groups under
// radioButtonRoot (checking one unchecks its siblings), and the change sent to eventReceiver.functionName
// and onStateChange.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public static UICheckbox current;

	public UISprite checkSprite;
	public Animation checkAnimation;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return this.mChecked; }
		set { if (this.radioButtonRoot == null || value || this.optionCanBeNone || !this.mStarted) this.Set(value); }
	}

	protected virtual void Awake()
	{
		if (this.checkSprite != null) this.checkSprite.alpha = this.startsChecked ? 1f : 0f;
	}

	protected virtual void Start()
	{
		if (this.eventReceiver == null) this.eventReceiver = this.gameObject;
		this.mChecked = !this.startsChecked;
		this.mStarted = true;
		this.Set(this.startsChecked);
	}

	void OnClick()
	{
		if (this.enabled) this.isChecked = !this.isChecked;
	}

	void Set(bool state)
	{
		if (!this.mStarted)
		{
			this.mChecked = state;
			this.startsChecked = state;
			if (this.checkSprite != null) this.checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (this.mChecked == state) return;

		if (this.radioButtonRoot != null && state)
		{
			foreach (UICheckbox cb in this.radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == this.radioButtonRoot)
					cb.Set(false);
		}

		this.mChecked = state;
		// This stub sets the check sprite's alpha at once and always plays checkAnimation forward;
		// NGUI's UICheckbox fades the alpha with TweenAlpha unless instantTween is set, and plays
		// the animation in reverse on uncheck.
		if (this.checkSprite != null) this.checkSprite.alpha = state ? 1f : 0f;

		current = this;
		if (this.onStateChange != null) this.onStateChange(this.mChecked);
		if (this.eventReceiver != null && !string.IsNullOrEmpty(this.functionName))
			this.eventReceiver.SendMessage(this.functionName, this.mChecked, SendMessageOptions.DontRequireReceiver);
		current = null;

		if (this.checkAnimation != null)
			this.checkAnimation.Play();
	}
}
