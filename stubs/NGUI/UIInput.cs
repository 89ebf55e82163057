// Stand-in for NGUI 2.x UIInput: a text field over a UILabel; while the text is empty the label shows
// defaultText. There is no keyboard.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars = 0;
	public bool isPassword = false;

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

	protected virtual void Awake()
	{
		this.Init();
	}
}
