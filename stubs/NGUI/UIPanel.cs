// Stand-in for NGUI 2.x UIPanel (locally extended with `saturation`): holds the widgets under it, a clipping
// rectangle (clipRange: centre x, y, size z, w) and alpha/saturation that its widgets are drawn with. Draws
// nothing; IsVisible tests a point or widget against the clip rectangle.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum DebugInfo
	{
		None,
		Gizmos,
		Geometry,
	}

	public delegate void OnChangeDelegate();

	public OnChangeDelegate onChange;

	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);
	[SerializeField] float mAlpha = 1f;
	[SerializeField] float mSaturation = 1f;
	[SerializeField] int mDepth = 0;

	public bool showInPanelTool = true;
	public bool generateNormals = false;
	public bool depthPass = false;
	public bool widgetsAreStatic = false;
	public bool cullWhileDragging = false;

	readonly List<UIWidget> mWidgets = new List<UIWidget>();
	Transform mTrans;
	GameObject mGo;
	bool mChanged;

	public Transform cachedTransform { get { if (this.mTrans == null) this.mTrans = this.transform; return this.mTrans; } }
	public GameObject cachedGameObject { get { if (this.mGo == null) this.mGo = this.gameObject; return this.mGo; } }

	public List<UIWidget> widgets { get { return this.mWidgets; } }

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

	public int depth { get { return this.mDepth; } set { if (this.mDepth != value) { this.mDepth = value; this.SetDirty(); } } }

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

	public Vector2 clipSoftness { get { return this.mClipSoftness; } set { this.mClipSoftness = value; } }

	public bool changedLastFrame { get { return this.mChanged; } }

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

	public void Refresh()
	{
		this.SetDirty();
		this.LateUpdate();
	}

	// Whether a world-space point lies inside the clip rectangle (always true without clipping).
	public bool IsVisible(Vector3 worldPos)
	{
		if (this.mClipping == UIDrawCall.Clipping.None || this.mClipRange.z <= 0f || this.mClipRange.w <= 0f) return true;
		Vector3 p = this.cachedTransform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - this.mClipRange.x) <= this.mClipRange.z * 0.5f && Mathf.Abs(p.y - this.mClipRange.y) <= this.mClipRange.w * 0.5f;
	}

	public bool IsVisible(UIWidget w)
	{
		if (w == null) return false;
		if (this.mClipping == UIDrawCall.Clipping.None) return true;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, w.cachedTransform);
		Vector2 half = new Vector2(this.mClipRange.z * 0.5f, this.mClipRange.w * 0.5f);
		return b.max.x >= this.mClipRange.x - half.x && b.min.x <= this.mClipRange.x + half.x && b.max.y >= this.mClipRange.y - half.y && b.min.y <= this.mClipRange.y + half.y;
	}

	// Nearest panel at or above t.
	public static UIPanel Find(Transform t)
	{
		return Find(t, false);
	}

	public static UIPanel Find(Transform t, bool createIfMissing)
	{
		Transform start = t;
		while (t != null)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
			t = t.parent;
		}
		return createIfMissing && start != null ? start.gameObject.AddComponent<UIPanel>() : null;
	}

	protected virtual void LateUpdate()
	{
		bool changed = this.mChanged;
		for (int i = this.mWidgets.Count - 1; i >= 0; i--)
		{
			UIWidget w = this.mWidgets[i];
			if (w == null) { this.mWidgets.RemoveAt(i); continue; }
			if (w.UpdateGeometry()) changed = true;
		}
		this.mChanged = false;
		if (changed && this.onChange != null) this.onChange();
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
