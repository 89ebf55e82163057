// Stand-in for NGUI 2.x UIAtlas: a named list of sprite rectangles over one material. Draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
		public bool rotated = false;
		public float paddingLeft = 0f;
		public float paddingRight = 0f;
		public float paddingTop = 0f;
		public float paddingBottom = 0f;

		public bool hasPadding { get { return this.paddingLeft != 0f || this.paddingRight != 0f || this.paddingTop != 0f || this.paddingBottom != 0f; } }
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();
	[SerializeField] UIAtlas mReplacement;

	public Material spriteMaterial
	{
		get { return this.mReplacement != null ? this.mReplacement.spriteMaterial : this.material; }
		set { if (this.mReplacement != null) this.mReplacement.spriteMaterial = value; else this.material = value; }
	}

	public Texture texture { get { return this.spriteMaterial != null ? this.spriteMaterial.mainTexture : null; } }

	public List<Sprite> spriteList
	{
		get { return this.mReplacement != null ? this.mReplacement.spriteList : this.sprites; }
		set { if (this.mReplacement != null) this.mReplacement.spriteList = value; else this.sprites = value; }
	}

	public UIAtlas replacement { get { return this.mReplacement; } set { this.mReplacement = value == this ? null : value; } }

	public Sprite GetSprite(string name)
	{
		if (this.mReplacement != null) return this.mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in this.sprites)
			if (s != null && s.name == name)
				return s;
		return null;
	}

	public List<string> GetListOfSprites()
	{
		var list = new List<string>();
		foreach (Sprite s in this.spriteList)
			if (s != null && !string.IsNullOrEmpty(s.name))
				list.Add(s.name);
		return list;
	}
}
