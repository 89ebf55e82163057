// Stand-in for NGUI 2.x UISprite (simple, sliced, tiled and filled in one): the sprite named from its atlas.
// MakePixelPerfect scales the widget to the sprite's rectangle. Draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] float mFillAmount = 1.0f;
	[SerializeField] bool mInvert = false;
	[SerializeField] bool mFillCenter = true;

	UIAtlas.Sprite mSprite;
	bool mSpriteSet;

	public UIAtlas atlas
	{
		get { return this.mAtlas; }
		set
		{
			if (this.mAtlas != value)
			{
				this.mAtlas = value;
				this.mSpriteSet = false;
				this.mSprite = null;
				this.MarkAsChanged();
			}
		}
	}

	public string spriteName
	{
		get { return this.mSpriteName; }
		set
		{
			if (this.mSpriteName != value)
			{
				this.mSpriteName = value;
				this.mSpriteSet = false;
				this.mSprite = null;
				this.MarkAsChanged();
			}
		}
	}

	public UIAtlas.Sprite sprite
	{
		get
		{
			if (!this.mSpriteSet)
			{
				this.mSprite = this.mAtlas != null ? this.mAtlas.GetSprite(this.mSpriteName) : null;
				this.mSpriteSet = true;
			}
			return this.mSprite;
		}
	}

	public bool isValid { get { return this.sprite != null; } }

	public Type type { get { return this.mType; } set { if (this.mType != value) { this.mType = value; this.MarkAsChanged(); } } }
	public FillDirection fillDirection { get { return this.mFillDirection; } set { if (this.mFillDirection != value) { this.mFillDirection = value; this.MarkAsChanged(); } } }
	public float fillAmount
	{
		get { return this.mFillAmount; }
		set { float v = Mathf.Clamp01(value); if (this.mFillAmount != v) { this.mFillAmount = v; this.MarkAsChanged(); } }
	}
	public bool invert { get { return this.mInvert; } set { if (this.mInvert != value) { this.mInvert = value; this.MarkAsChanged(); } } }
	public bool fillCenter { get { return this.mFillCenter; } set { if (this.mFillCenter != value) { this.mFillCenter = value; this.MarkAsChanged(); } } }

	public override Material material
	{
		get { return this.mAtlas != null ? this.mAtlas.spriteMaterial : base.material; }
		set { base.material = value; }
	}

	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = this.sprite;
		if (sp != null && (this.mType == Type.Simple || this.mType == Type.Filled))
		{
			Vector3 scale = this.cachedTransform.localScale;
			scale.x = Mathf.RoundToInt(sp.outer.width);
			scale.y = Mathf.RoundToInt(sp.outer.height);
			scale.z = 1f;
			this.cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}
