// Stand-in for NGUI 2.x UIInput: a text field over a UILabel. While empty the label shows defaultText; text is
// capped at maxChars; Submit sends OnSubmit to the event receiver. There is no keyboard.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public static UIInput current;

	public UILabel label;
	public int maxChars = 0;
	public string caratChar = "|";
	public bool isPassword = false;
	public bool autoCorrect = false;
	public Color activeColor = Color.white;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	string mText = "";
	string mDefaultText = "";
	bool mDoInit = true;

	void Init()
	{
		if (!this.mDoInit) return;
		this.mDoInit = false;
		if (this.label == null) this.label = this.GetComponentInChildren<UILabel>();
		if (this.label != null) this.mDefaultText = this.label.text;
	}

	public string defaultText
	{
		get { this.Init(); return this.mDefaultText; }
		set
		{
			this.Init();
			this.mDefaultText = value;
			if (string.IsNullOrEmpty(this.mText) && this.label != null) this.label.text = value;
		}
	}

	public string text
	{
		get { this.Init(); return this.mText; }
		set
		{
			this.Init();
			this.mText = value ?? "";
			if (this.maxChars > 0 && this.mText.Length > this.maxChars) this.mText = this.mText.Substring(0, this.maxChars);
			if (this.label != null)
			{
				this.label.password = this.isPassword;
				this.label.text = string.IsNullOrEmpty(this.mText) ? this.mDefaultText : this.mText;
			}
		}
	}

	public bool selected { get; set; }

	protected virtual void Awake()
	{
		this.Init();
	}

	// Sends the current text to the listeners, as pressing Return would.
	public void Submit()
	{
		current = this;
		if (this.onSubmit != null) this.onSubmit(this.mText);
		if (this.eventReceiver == null) this.eventReceiver = this.gameObject;
		if (!string.IsNullOrEmpty(this.functionName))
			this.eventReceiver.SendMessage(this.functionName, this.mText, SendMessageOptions.DontRequireReceiver);
		current = null;
	}
}
