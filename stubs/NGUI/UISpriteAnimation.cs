// Stand-in for NGUI 2.x UISpriteAnimation: steps its UISprite through the atlas sprites whose names start with
// namePrefix, framesPerSecond a second on the frame clock.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;
	[SerializeField] string mPrefix = "";
	[SerializeField] bool mLoop = true;

	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;
	readonly List<string> mSpriteNames = new List<string>();

	public int frames { get { return this.mSpriteNames.Count; } }
	public int framesPerSecond { get { return this.mFPS; } set { this.mFPS = value; } }
	public string namePrefix { get { return this.mPrefix; } set { if (this.mPrefix != value) { this.mPrefix = value; this.RebuildSpriteList(); } } }
	public bool loop { get { return this.mLoop; } set { this.mLoop = value; } }
	public bool isPlaying { get { return this.mActive; } }

	void Start()
	{
		this.RebuildSpriteList();
	}

	void Update()
	{
		if (this.mActive && this.mSpriteNames.Count > 1 && Application.isPlaying && this.mFPS > 0f)
		{
			this.mDelta += Time.deltaTime;
			float rate = 1f / this.mFPS;
			if (rate < this.mDelta)
			{
				this.mDelta = rate > 0f ? this.mDelta - rate : 0f;
				if (++this.mIndex >= this.mSpriteNames.Count)
				{
					this.mIndex = 0;
					this.mActive = this.mLoop;
				}
				if (this.mActive)
				{
					this.mSprite.spriteName = this.mSpriteNames[this.mIndex];
					this.mSprite.MakePixelPerfect();
				}
			}
		}
	}

	void RebuildSpriteList()
	{
		if (this.mSprite == null) this.mSprite = this.GetComponent<UISprite>();
		this.mSpriteNames.Clear();
		if (this.mSprite != null && this.mSprite.atlas != null)
		{
			foreach (UIAtlas.Sprite s in this.mSprite.atlas.spriteList)
				if (string.IsNullOrEmpty(this.mPrefix) || s.name.StartsWith(this.mPrefix))
					this.mSpriteNames.Add(s.name);
			this.mSpriteNames.Sort();
		}
	}

	public void Reset()
	{
		this.mActive = true;
		this.mIndex = 0;
		if (this.mSprite != null && this.mSpriteNames.Count > 0)
		{
			this.mSprite.spriteName = this.mSpriteNames[this.mIndex];
			this.mSprite.MakePixelPerfect();
		}
	}
}
