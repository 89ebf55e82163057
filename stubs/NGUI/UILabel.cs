// Stand-in for NGUI 2.x UILabel: text laid out with its UIFont (wrapping at lineWidth, at most maxLineCount
// lines); processedText and relativeSize come from that layout. Draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth = 0;
	[SerializeField] bool mEncoding = true;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] bool mPassword = false;
	[SerializeField] bool mMultiline = true;

	bool mShouldBeProcessed = true;
	string mProcessedText;
	Vector2 mSize = Vector2.zero;
	Vector3 mLastScale = Vector3.one;

	public UIFont font
	{
		get { return this.mFont; }
		set { if (this.mFont != value) { this.mFont = value; this.MarkAsChanged(); } }
	}

	public string text
	{
		get { return this.mText; }
		set
		{
			if (value == null) value = "";
			if (this.mText != value) { this.mText = value; this.MarkAsChanged(); }
		}
	}

	public int lineWidth { get { return this.mMaxLineWidth; } set { if (this.mMaxLineWidth != value) { this.mMaxLineWidth = value; this.MarkAsChanged(); } } }
	public int maxLineCount { get { return this.mMaxLineCount; } set { if (this.mMaxLineCount != value) { this.mMaxLineCount = Mathf.Max(value, 0); this.MarkAsChanged(); } } }
	public bool password { get { return this.mPassword; } set { if (this.mPassword != value) { this.mPassword = value; this.MarkAsChanged(); } } }

	public override Material material
	{
		get { return this.mFont != null ? this.mFont.material : base.material; }
		set { base.material = value; }
	}

	// The text as laid out: wrapped, cut to maxLineCount lines, masked for passwords.
	public string processedText
	{
		get
		{
			if (this.mLastScale != this.cachedTransform.localScale)
			{
				this.mLastScale = this.cachedTransform.localScale;
				this.mShouldBeProcessed = true;
			}
			if (this.mShouldBeProcessed) this.ProcessText();
			return this.mProcessedText;
		}
	}

	// Printed size divided by the font size (the label's local scale is the font size).
	public override Vector2 relativeSize
	{
		get
		{
			if (this.mFont == null) return Vector2.one;
			if (this.mShouldBeProcessed || this.mLastScale != this.cachedTransform.localScale) { string t = this.processedText; }
			return this.mSize;
		}
	}

	public override void MarkAsChanged()
	{
		this.mShouldBeProcessed = true;
		base.MarkAsChanged();
	}

	void ProcessText()
	{
		this.mChanged = true;
		this.mShouldBeProcessed = false;
		// NGUI's UILabel first turns each literal backslash-n pair in the text into a line break,
		// but this stub does not, so such a pair stays two printed characters and never starts a
		// new line.
		string text = this.mText ?? "";
		if (this.mPassword) text = new string('*', text.Length);
		if (!this.mMultiline) text = text.Replace("\n", " ");

		if (this.mFont == null)
		{
			this.mProcessedText = text;
			this.mSize = Vector2.one;
			return;
		}

		Vector3 scale = this.cachedTransform.localScale;
		float fontSize = Mathf.Max(1f, this.mFont.size);
		if (this.mMaxLineWidth > 0)
		{
			int maxWidth = Mathf.RoundToInt(this.mMaxLineWidth / Mathf.Max(scale.x, 0.0001f) * fontSize);
			this.mFont.WrapText(text, maxWidth, this.mMaxLineCount, this.mEncoding, out this.mProcessedText);
		}
		else if (this.mMaxLineCount > 0)
		{
			this.mFont.WrapText(text, 1000000, this.mMaxLineCount, this.mEncoding, out this.mProcessedText);
		}
		else
		{
			this.mProcessedText = text;
		}

		this.mSize = string.IsNullOrEmpty(this.mProcessedText) ? Vector2.one : this.mFont.CalculatePrintedSize(this.mProcessedText, this.mEncoding) / fontSize;
		if (this.mMaxLineWidth > 0 && scale.x > 0f)
			this.mSize.x = Mathf.Max(this.mSize.x, this.mMaxLineWidth / scale.x);
		this.mSize.x = Mathf.Max(this.mSize.x, 0.01f);
		this.mSize.y = Mathf.Max(this.mSize.y, 0.01f);
	}

	// Scale the label to its font size, so relativeSize is in font units.
	public override void MakePixelPerfect()
	{
		// With a font set, NGUI's UILabel multiplies the font size by the atlas pixelSize and
		// snaps the position itself instead of calling the base rounding. This stub ignores
		// pixelSize and always leaves the position to the base method, which rounds it to whole
		// units.
		if (this.mFont != null)
		{
			Vector3 scale = this.cachedTransform.localScale;
			scale.x = this.mFont.size;
			scale.y = scale.x;
			scale.z = 1f;
			this.cachedTransform.localScale = scale;
			this.MarkAsChanged();
		}
		base.MakePixelPerfect();
	}
}
