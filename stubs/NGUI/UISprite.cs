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

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1.0f;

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

	public Type type { get { return this.mType; } set { if (this.mType != value) { this.mType = value; this.MarkAsChanged(); } } }
	public float fillAmount
	{
		get { return this.mFillAmount; }
		set { float v = Mathf.Clamp01(value); if (this.mFillAmount != v) { this.mFillAmount = v; this.MarkAsChanged(); } }
	}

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
			// This stub uses the rectangle size as it is; NGUI also multiplies it by the atlas
			// pixelSize.
			scale.x = Mathf.RoundToInt(sp.outer.width);
			scale.y = Mathf.RoundToInt(sp.outer.height);
			scale.z = 1f;
			this.cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}
