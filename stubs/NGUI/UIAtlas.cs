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
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	public Material spriteMaterial
	{
		get { return this.material; }
		set { this.material = value; }
	}

	public Texture texture { get { return this.spriteMaterial != null ? this.spriteMaterial.mainTexture : null; } }

	public List<Sprite> spriteList
	{
		get { return this.sprites; }
		set { this.sprites = value ?? new List<Sprite>(); }
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		// This stub searches only this list; NGUI first defers to a replacement atlas when one is
		// set.
		foreach (Sprite s in this.sprites)
			if (s != null && s.name == name)
				return s;
		return null;
	}
}
