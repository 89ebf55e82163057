// Stand-in for NGUI 2.x UIPanel (locally extended with `saturation`): holds the widgets under it, a clipping
// rectangle (clipRange: centre x, y, size z, w) and alpha/saturation that its widgets are drawn with. Draws
// nothing; IsVisible tests a point or widget against the clip rectangle.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] float mSaturation = 1f;

	readonly List<UIWidget> mWidgets = new List<UIWidget>();
	Transform mTrans;
	bool mChanged;

	public Transform cachedTransform { get { if (this.mTrans == null) this.mTrans = this.transform; return this.mTrans; } }
	public float alpha
	{
		get { return this.mAlpha; }
		set { float v = Mathf.Clamp01(value); if (this.mAlpha != v) { this.mAlpha = v; this.SetDirty(); } }
	}

	// Colour saturation the panel's widgets are drawn with: 1 full colour, 0 grey.
	public float saturation
	{
		get { return this.mSaturation; }
		set { float v = Mathf.Clamp01(value); if (this.mSaturation != v) { this.mSaturation = v; this.SetDirty(); } }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return this.mClipping; }
		set { if (this.mClipping != value) { this.mClipping = value; this.SetDirty(); } }
	}

	public Vector4 clipRange
	{
		get { return this.mClipRange; }
		set { if (this.mClipRange != value) { this.mClipRange = value; this.SetDirty(); } }
	}

	public void SetDirty()
	{
		this.mChanged = true;
		foreach (UIWidget w in this.mWidgets)
			if (w != null) w.MarkAsChanged();
	}

	public void AddWidget(UIWidget w)
	{
		if (w == null || this.mWidgets.Contains(w)) return;
		this.mWidgets.Add(w);
		w.panel = this;
		this.mChanged = true;
	}

	public void RemoveWidget(UIWidget w)
	{
		if (w != null && this.mWidgets.Remove(w))
			this.mChanged = true;
	}

	// Nearest panel at or above t.
	public static UIPanel Find(Transform t)
	{
		while (t != null)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
			t = t.parent;
		}
		return null;
	}

	// The frame's rebuild: drops destroyed widgets and clears the change flags (nothing is drawn).
	protected virtual void LateUpdate()
	{
		for (int i = this.mWidgets.Count - 1; i >= 0; i--)
		{
			UIWidget w = this.mWidgets[i];
			if (w == null) { this.mWidgets.RemoveAt(i); continue; }
			w.UpdateGeometry();
		}
		this.mChanged = false;
	}
}

// Stand-in for NGUI 2.x UIDrawCall: only its clipping modes are used.
public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
}
