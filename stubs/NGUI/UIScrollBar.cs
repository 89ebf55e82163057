// Stand-in for NGUI 2.x UIScrollBar: scrollValue (0..1) and barSize, with onChange raised on change.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;

	[SerializeField] float mScroll = 0f;
	[SerializeField] float mSize = 1f;

	public float scrollValue
	{
		get { return this.mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (this.mScroll != val)
			{
				// This stub only stores the value and raises onChange; NGUI's UIScrollBar would
				// also move its foreground sprite.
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
}
