// Stand-ins for NGUI 2.x TweenAlpha, TweenColor, TweenPosition, TweenScale and TweenTransform: each lerps its
// value from `from` to `to` by the UITweener factor.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	public float alpha
	{
		get
		{
			this.Cache();
			if (this.mWidget != null) return this.mWidget.alpha;
			return this.mPanel != null ? this.mPanel.alpha : 0f;
		}
		set
		{
			this.Cache();
			if (this.mWidget != null) this.mWidget.alpha = value;
			else if (this.mPanel != null) this.mPanel.alpha = value;
		}
	}

	void Cache()
	{
		if (this.mWidget == null && this.mPanel == null)
		{
			this.mWidget = this.GetComponent<UIWidget>();
			if (this.mWidget == null) this.mPanel = this.GetComponent<UIPanel>();
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { this.alpha = Mathf.Lerp(this.from, this.to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	Material mMat;

	public Color color
	{
		get
		{
			this.Cache();
			if (this.mWidget != null) return this.mWidget.color;
			if (this.mMat != null) return this.mMat.color;
			return Color.black;
		}
		set
		{
			this.Cache();
			if (this.mWidget != null) this.mWidget.color = value;
			if (this.mMat != null) this.mMat.color = value;
		}
	}

	/// <summary>
	/// This stub looks only on this object and never tweens a Light; NGUI's TweenColor also finds a
	/// widget on a child and can tween a Light's colour.
	/// </summary>
	void Cache()
	{
		if (this.mWidget != null || this.mMat != null) return;
		this.mWidget = this.GetComponent<UIWidget>();
		if (this.mWidget != null) return;
		Renderer ren = this.GetComponent<Renderer>();
		if (ren != null) this.mMat = ren.material;
	}

	protected override void OnUpdate(float factor, bool isFinished) { this.color = Color.Lerp(this.from, this.to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	Transform mTrans;

	public Transform cachedTransform { get { if (this.mTrans == null) this.mTrans = this.transform; return this.mTrans; } }
	public Vector3 position { get { return this.cachedTransform.localPosition; } set { this.cachedTransform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { this.position = this.from * (1f - factor) + this.to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	Transform mTrans;

	public Transform cachedTransform { get { if (this.mTrans == null) this.mTrans = this.transform; return this.mTrans; } }
	public Vector3 scale { get { return this.cachedTransform.localScale; } set { this.cachedTransform.localScale = value; } }

	/// <summary>
	/// NGUI's TweenScale can also have a parent UITable repositioned as the scale changes
	/// (updateTable); this stub has no such option.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished) { this.scale = this.from * (1f - factor) + this.to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

// Moves, turns and scales the object from one transform's place to another's.
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	public bool parentWhenFinished = false;

	Transform mTrans;
	Vector3 mPos;
	Quaternion mRot;
	Vector3 mScale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (this.to == null) return;
		if (this.mTrans == null)
		{
			this.mTrans = this.transform;
			this.mPos = this.mTrans.position;
			this.mRot = this.mTrans.rotation;
			this.mScale = this.mTrans.localScale;
		}

		if (this.from != null)
		{
			this.mTrans.position = this.from.position * (1f - factor) + this.to.position * factor;
			this.mTrans.localScale = this.from.localScale * (1f - factor) + this.to.localScale * factor;
			this.mTrans.rotation = Quaternion.Slerp(this.from.rotation, this.to.rotation, factor);
		}
		else
		{
			this.mTrans.position = this.mPos * (1f - factor) + this.to.position * factor;
			this.mTrans.localScale = this.mScale * (1f - factor) + this.to.localScale * factor;
			this.mTrans.rotation = Quaternion.Slerp(this.mRot, this.to.rotation, factor);
		}

		if (this.parentWhenFinished && isFinished) this.mTrans.parent = this.to;
	}
}
