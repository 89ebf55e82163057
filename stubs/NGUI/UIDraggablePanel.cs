// Stand-in for NGUI 2.x UIDraggablePanel (locally extended with the OnStartSpring hook and virtual members):
// moves a clipped panel's contents by Scroll, SetDragAmount and MoveRelative, keeps them within the clip
// (springing back through SpringPanel), and keeps the scroll bars in step. There is no pointer input.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragFinished();

	public bool restrictWithinPanel = true;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float scrollWheelFactor = 0.25f;
	public Vector2 relativePositionOnReset = Vector2.zero;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll = 0f;
	protected Bounds mBounds;
	protected bool mCalculatedBounds = false;
	protected bool mIgnoreCallbacks = false;
	protected bool mMoving = false;

	// Bounds of the contents in the panel's local space.
	public Bounds bounds
	{
		get
		{
			if (!this.mCalculatedBounds)
			{
				this.mCalculatedBounds = true;
				this.mBounds = NGUIMath.CalculateRelativeWidgetBounds(this.mTrans, this.mTrans);
			}
			return this.mBounds;
		}
	}

	protected virtual void Awake()
	{
		this.mTrans = this.transform;
		this.mPanel = this.GetComponent<UIPanel>();
	}

	protected virtual void Start()
	{
		if (this.horizontalScrollBar != null) this.horizontalScrollBar.onChange += this.OnHorizontalBar;
		if (this.verticalScrollBar != null) this.verticalScrollBar.onChange += this.OnVerticalBar;
		this.UpdateScrollbars(true);
	}

	void OnHorizontalBar(UIScrollBar sb)
	{
		if (this.mIgnoreCallbacks) return;
		float x = this.horizontalScrollBar != null ? this.horizontalScrollBar.scrollValue : 0f;
		float y = this.verticalScrollBar != null ? this.verticalScrollBar.scrollValue : 0f;
		this.SetDragAmount(x, y, false);
	}

	void OnVerticalBar(UIScrollBar sb)
	{
		this.OnHorizontalBar(sb);
	}

	// Offset that brings the contents back inside the clip: contents larger than the clip must cover it;
	// smaller contents sit at the left/top of it.
	public Vector3 CalculateConstrainOffset()
	{
		Bounds b = this.bounds;
		Vector4 cr = this.mPanel.clipRange;
		float minX = cr.x - cr.z * 0.5f, maxX = cr.x + cr.z * 0.5f;
		float minY = cr.y - cr.w * 0.5f, maxY = cr.y + cr.w * 0.5f;
		if (cr.z <= 0f) { minX = maxX = b.center.x; }
		if (cr.w <= 0f) { minY = maxY = b.center.y; }

		Vector3 offset = Vector3.zero;
		if (b.size.x > maxX - minX)
		{
			if (b.min.x > minX) offset.x = minX - b.min.x;
			else if (b.max.x < maxX) offset.x = maxX - b.max.x;
		}
		else if (cr.z > 0f)
		{
			offset.x = minX - b.min.x;
		}

		if (b.size.y > maxY - minY)
		{
			if (b.max.y < maxY) offset.y = maxY - b.max.y;
			else if (b.min.y > minY) offset.y = minY - b.min.y;
		}
		else if (cr.w > 0f)
		{
			offset.y = maxY - b.max.y;
		}
		return offset;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		if (this.mPanel.clipping == UIDrawCall.Clipping.None) return false;
		Vector3 constraint = this.CalculateConstrainOffset();
		if (this.scale.x == 0f) constraint.x = 0f;
		if (this.scale.y == 0f) constraint.y = 0f;
		if (constraint.magnitude <= 0.001f) return false;

		if (!instant && this.dragEffect == DragEffect.MomentumAndSpring)
		{
			SpringPanel sp = SpringPanel.Begin(this.mPanel.gameObject, this.mTrans.localPosition + constraint, 13f);
			this.OnStartSpring(sp);
		}
		else
		{
			this.MoveRelative(constraint);
			this.mMomentum = Vector3.zero;
			this.mScroll = 0f;
		}
		return true;
	}

	// Called when a spring starts pulling the contents back.
	public virtual void OnStartSpring(SpringPanel springPanel)
	{
	}

	public void DisableSpring()
	{
		SpringPanel sp = this.GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	// Sets the scroll bars from where the clip lies over the contents.
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (this.mPanel == null) return;
		if (recalculateBounds) this.mCalculatedBounds = false;
		if (this.horizontalScrollBar == null && this.verticalScrollBar == null) return;

		Bounds b = this.bounds;
		Vector4 cr = this.mPanel.clipRange;
		this.mIgnoreCallbacks = true;
		if (this.horizontalScrollBar != null)
		{
			float range = b.size.x - cr.z;
			this.horizontalScrollBar.barSize = b.size.x > 0f ? Mathf.Clamp01(cr.z / b.size.x) : 1f;
			this.horizontalScrollBar.scrollValue = range > 0f ? (cr.x - cr.z * 0.5f - b.min.x) / range : 0f;
		}
		if (this.verticalScrollBar != null)
		{
			float range = b.size.y - cr.w;
			this.verticalScrollBar.barSize = b.size.y > 0f ? Mathf.Clamp01(cr.w / b.size.y) : 1f;
			this.verticalScrollBar.scrollValue = range > 0f ? (b.max.y - (cr.y + cr.w * 0.5f)) / range : 0f;
		}
		this.mIgnoreCallbacks = false;
	}

	// Places the clip over the contents: x 0 left to 1 right, y 0 top to 1 bottom.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		this.DisableSpring();
		Bounds b = this.bounds;
		Vector4 cr = this.mPanel.clipRange;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;

		Vector3 relative = Vector3.zero;
		if (this.scale.x != 0f && b.size.x > cr.z)
			relative.x = cr.x - Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		if (this.scale.y != 0f && b.size.y > cr.w)
			relative.y = cr.y - Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);

		this.mIgnoreCallbacks = !updateScrollbars;
		this.MoveRelative(relative);
		this.mIgnoreCallbacks = false;
		if (updateScrollbars) this.UpdateScrollbars(false);
	}

	public virtual void ResetPosition()
	{
		this.mCalculatedBounds = false;
		this.SetDragAmount(this.relativePositionOnReset.x, this.relativePositionOnReset.y, false);
		this.SetDragAmount(this.relativePositionOnReset.x, this.relativePositionOnReset.y, true);
	}

	// Moves the contents by relative (panel local space); the clip range moves the other way so it stays put.
	public virtual void MoveRelative(Vector3 relative)
	{
		this.mTrans.localPosition += relative;
		Vector4 cr = this.mPanel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		this.mPanel.clipRange = cr;
		if (!this.mIgnoreCallbacks) this.UpdateScrollbars(false);
	}

	// Scroll-wheel style movement: positive delta moves the contents towards their start.
	public void Scroll(float delta)
	{
		if (this.enabled && this.gameObject.activeInHierarchy && this.scrollWheelFactor != 0f)
		{
			this.DisableSpring();
			if (Mathf.Sign(this.mScroll) != Mathf.Sign(delta)) this.mScroll = 0f;
			this.mScroll += delta * this.scrollWheelFactor;
		}
	}

	protected virtual void LateUpdate()
	{
		if (this.mPanel == null) return;
		if (this.mScroll != 0f)
		{
			Vector4 cr = this.mPanel.clipRange;
			float size = Mathf.Max(cr.z * Mathf.Abs(this.scale.x), cr.w * Mathf.Abs(this.scale.y));
			if (size <= 0f) size = 100f;
			this.mMomentum += this.scale * (this.mScroll * size);
			this.mScroll = 0f;
			this.mMoving = true;
		}

		if (this.mMoving)
		{
			Vector3 step = this.mMomentum * Mathf.Min(1f, Time.deltaTime * 9f);
			this.mMomentum -= step;
			if (this.restrictWithinPanel && this.mPanel.clipping != UIDrawCall.Clipping.None)
			{
				// Moving stops at the ends instead of running past them.
				this.MoveRelative(step);
				Vector3 back = this.CalculateConstrainOffset();
				if (this.scale.x == 0f) back.x = 0f;
				if (this.scale.y == 0f) back.y = 0f;
				if (back.magnitude > 0.001f)
				{
					this.MoveRelative(back);
					this.mMomentum = Vector3.zero;
				}
			}
			else
			{
				this.MoveRelative(step);
			}

			if (this.mMomentum.magnitude < 0.01f)
			{
				this.mMomentum = Vector3.zero;
				this.mMoving = false;
				if (this.onDragFinished != null) this.onDragFinished();
			}
		}
	}
}
