// Stand-in for NGUI 2.x UIScrollBar: scrollValue (0..1) and barSize, with onChange raised on change.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;

	[SerializeField] UISprite mBG;
	[SerializeField] UISprite mFG;
	[SerializeField] Direction mDir = Direction.Horizontal;
	[SerializeField] bool mInverted = false;
	[SerializeField] float mScroll = 0f;
	[SerializeField] float mSize = 1f;
	[SerializeField] float mAlpha = 1f;

	public UISprite background { get { return this.mBG; } set { this.mBG = value; } }
	public UISprite foreground { get { return this.mFG; } set { this.mFG = value; } }
	public Direction direction { get { return this.mDir; } set { this.mDir = value; } }
	public bool inverted { get { return this.mInverted; } set { this.mInverted = value; } }

	public float scrollValue
	{
		get { return this.mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (this.mScroll != val)
			{
				this.mScroll = val;
				if (this.onChange != null) this.onChange(this);
			}
		}
	}

	public float barSize
	{
		get { return this.mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (this.mSize != val)
			{
				this.mSize = val;
				if (this.onChange != null) this.onChange(this);
			}
		}
	}

	public float alpha
	{
		get { return this.mAlpha; }
		set
		{
			this.mAlpha = Mathf.Clamp01(value);
			if (this.mBG != null) this.mBG.alpha = this.mAlpha;
			if (this.mFG != null) this.mFG.alpha = this.mAlpha;
		}
	}

	public void ForceUpdate()
	{
		if (this.onChange != null) this.onChange(this);
	}
}
