// Stand-in for NGUI 2.x UIAnchor: keeps its object at a side of the camera's view (or of a widget or panel
// clip rectangle), shifted by relativeOffset (fraction of the rectangle) and pixelOffset (pixels).
using UnityEngine;

[ExecuteInEditMode]
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera = null;
	public UIWidget widgetContainer = null;
	public UIPanel panelContainer = null;
	public Side side = Side.Center;
	public bool runOnlyOnce = false;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	Transform mTrans;

	protected virtual void Awake()
	{
		this.mTrans = this.transform;
	}

	protected virtual void Start()
	{
		if (this.uiCamera == null) this.uiCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
		this.Update();
	}

	// Fraction of the rectangle's width/height where the side lies, from its bottom-left corner.
	static Vector2 SideFactor(Side s)
	{
		float x = 0.5f, y = 0.5f;
		if (s == Side.BottomLeft || s == Side.Left || s == Side.TopLeft) x = 0f;
		else if (s == Side.BottomRight || s == Side.Right || s == Side.TopRight) x = 1f;
		if (s == Side.BottomLeft || s == Side.Bottom || s == Side.BottomRight) y = 0f;
		else if (s == Side.TopLeft || s == Side.Top || s == Side.TopRight) y = 1f;
		return new Vector2(x, y);
	}

	void Update()
	{
		if (this.mTrans == null) this.mTrans = this.transform;
		Vector2 f = SideFactor(this.side);
		Vector3 v;

		if (this.panelContainer != null && this.panelContainer.clipping != UIDrawCall.Clipping.None)
		{
			Vector4 c = this.panelContainer.clipRange;
			v = new Vector3(c.x + (f.x - 0.5f + this.relativeOffset.x) * c.z + this.pixelOffset.x, c.y + (f.y - 0.5f + this.relativeOffset.y) * c.w + this.pixelOffset.y, 0f);
			v = this.panelContainer.cachedTransform.TransformPoint(v);
		}
		else if (this.widgetContainer != null)
		{
			Vector3 min, max;
			this.widgetContainer.GetLocalCorners(out min, out max);
			v = new Vector3(Mathf.Lerp(min.x, max.x, f.x + this.relativeOffset.x), Mathf.Lerp(min.y, max.y, f.y + this.relativeOffset.y), 0f);
			v = this.widgetContainer.cachedTransform.TransformPoint(v);
			v = this.mTrans.parent != null ? this.mTrans.parent.InverseTransformPoint(v) : v;
			v.x += this.pixelOffset.x;
			v.y += this.pixelOffset.y;
			v = this.mTrans.parent != null ? this.mTrans.parent.TransformPoint(v) : v;
		}
		else if (this.uiCamera != null)
		{
			Rect r = this.uiCamera.pixelRect;
			// This stub applies no half-pixel shift; NGUI's UIAnchor can offset by half a pixel on
			// Direct3D 9 Windows builds (halfPixelOffset).
			Vector3 screen = new Vector3(r.x + (f.x + this.relativeOffset.x) * r.width + this.pixelOffset.x, r.y + (f.y + this.relativeOffset.y) * r.height + this.pixelOffset.y, 0f);
			screen.z = this.uiCamera.WorldToScreenPoint(this.mTrans.position).z;
			v = this.uiCamera.ScreenToWorldPoint(screen);
		}
		else
		{
			return;
		}

		v.z = this.mTrans.position.z;
		if (this.mTrans.position != v) this.mTrans.position = v;
		if (this.runOnlyOnce && Application.isPlaying) this.enabled = false;
	}
}
