// Stand-in for NGUI 2.x (Tasharen) UIWidget: the base of every drawn element. Keeps colour, depth, pivot and
// the owning panel; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Material mMat;
	[SerializeField] protected Texture mTex;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mChanged = true;

	public Color color
	{
		get { return this.mColor; }
		set { if (this.mColor != value) { this.mColor = value; this.mChanged = true; } }
	}

	public float alpha
	{
		get { return this.mColor.a; }
		set { Color c = this.mColor; c.a = value; this.color = c; }
	}

	public Pivot pivot
	{
		get { return this.mPivot; }
		set { if (this.mPivot != value) { this.mPivot = value; this.mChanged = true; } }
	}

	public int depth
	{
		get { return this.mDepth; }
		set { if (this.mDepth != value) { this.mDepth = value; this.mChanged = true; } }
	}

	public Transform cachedTransform { get { if (this.mTrans == null) this.mTrans = this.transform; return this.mTrans; } }

	public virtual Material material
	{
		get { return this.mMat; }
		set { this.mMat = value; this.mChanged = true; }
	}

	public virtual Texture mainTexture
	{
		get { return this.mTex != null ? this.mTex : (this.material != null ? this.material.mainTexture : null); }
		set { this.mTex = value; this.mChanged = true; }
	}

	public UIPanel panel
	{
		get { if (this.mPanel == null) this.CreatePanel(); return this.mPanel; }
		set { this.mPanel = value; }
	}

	// Size of the widget in units of its local scale (1x1 unless the widget type says otherwise).
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// Where the pivot sits inside the widget: x 0 (left) to 1 (right), y 0 (top) to 1 (bottom).
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			switch (this.mPivot)
			{
				case Pivot.Top: case Pivot.Center: case Pivot.Bottom: v.x = 0.5f; break;
				case Pivot.TopRight: case Pivot.Right: case Pivot.BottomRight: v.x = 1f; break;
			}
			switch (this.mPivot)
			{
				case Pivot.Left: case Pivot.Center: case Pivot.Right: v.y = 0.5f; break;
				case Pivot.BottomLeft: case Pivot.Bottom: case Pivot.BottomRight: v.y = 1f; break;
			}
			return v;
		}
	}

	// The widget's rectangle in its own local space, from the pivot and relativeSize.
	public void GetLocalCorners(out Vector3 min, out Vector3 max)
	{
		Vector2 size = this.relativeSize;
		Vector2 po = this.pivotOffset;
		min = new Vector3(-po.x * size.x, (po.y - 1f) * size.y, 0f);
		max = new Vector3((1f - po.x) * size.x, po.y * size.y, 0f);
	}

	public virtual void MarkAsChanged()
	{
		this.mChanged = true;
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = this.cachedTransform.localPosition;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		pos.z = Mathf.RoundToInt(pos.z);
		this.cachedTransform.localPosition = pos;

		Vector3 scale = this.cachedTransform.localScale;
		this.cachedTransform.localScale = new Vector3(Mathf.RoundToInt(scale.x), Mathf.RoundToInt(scale.y), 1f);
	}

	public void CreatePanel()
	{
		if (this.mPanel == null && this.enabled && this.gameObject.activeInHierarchy)
		{
			this.mPanel = UIPanel.Find(this.cachedTransform);
			if (this.mPanel != null)
				this.mPanel.AddWidget(this);
		}
	}

	protected virtual void Awake()
	{
		this.mTrans = this.transform;
	}

	protected virtual void OnEnable()
	{
		this.mChanged = true;
		this.mPanel = null;
		this.CreatePanel();
	}

	protected virtual void Start()
	{
		this.CreatePanel();
	}

	protected virtual void OnDisable()
	{
		if (this.mPanel != null)
			this.mPanel.RemoveWidget(this);
		this.mPanel = null;
	}

	// Called by the panel once a frame: reports and clears the changed flag.
	public virtual bool UpdateGeometry()
	{
		bool changed = this.mChanged;
		this.mChanged = false;
		return changed;
	}
}
