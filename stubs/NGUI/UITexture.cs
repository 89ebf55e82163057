// Stand-in for NGUI 2.x UITexture: a widget showing one texture (or material). MakePixelPerfect scales it to
// the texture's pixel size times uvRect. Draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] Shader mShader;

	public Rect uvRect { get { return this.mRect; } set { if (this.mRect != value) { this.mRect = value; this.MarkAsChanged(); } } }

	public Shader shader { get { return this.mShader; } set { this.mShader = value; this.MarkAsChanged(); } }

	public override void MakePixelPerfect()
	{
		Texture tex = this.mainTexture;
		if (tex != null)
		{
			Vector3 scale = this.cachedTransform.localScale;
			scale.x = tex.width * this.mRect.width;
			scale.y = tex.height * this.mRect.height;
			scale.z = 1f;
			this.cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}
