// Stand-in for NGUI 2.x UIRoot: scales its object so that activeHeight virtual pixels span the screen, and
// Broadcast sends a message to every root's hierarchy.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
		FixedSizeOnMobiles,
	}

	static readonly List<UIRoot> mRoots = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.FixedSize;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	Transform mTrans;

	// Height of the screen in virtual pixels.
	public int activeHeight
	{
		get
		{
			int height = Mathf.Max(2, Screen.height);
			if (this.scalingStyle == Scaling.FixedSize) return this.manualHeight;
			// This stub reads the running platform, so in the editor FixedSizeOnMobiles always
			// falls back to the screen-height rules; NGUI decides this from the build target's
			// compile symbols.
			if (this.scalingStyle == Scaling.FixedSizeOnMobiles && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
				return this.manualHeight;
			if (height < this.minimumHeight) return this.minimumHeight;
			if (height > this.maximumHeight) return this.maximumHeight;
			return height;
		}
	}

	// Virtual pixels per screen pixel.
	public float pixelSizeAdjustment { get { return this.GetPixelSizeAdjustment(Screen.height); } }

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (this.scalingStyle == Scaling.FixedSize) return (float)this.manualHeight / height;
		if (this.scalingStyle == Scaling.FixedSizeOnMobiles && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
			return (float)this.manualHeight / height;
		if (height < this.minimumHeight) return (float)this.minimumHeight / height;
		if (height > this.maximumHeight) return (float)this.maximumHeight / height;
		return 1f;
	}

	protected virtual void Awake()
	{
		this.mTrans = this.transform;
		mRoots.Add(this);
	}

	protected virtual void OnDestroy()
	{
		mRoots.Remove(this);
	}

	protected virtual void Start()
	{
		this.Update();
	}

	void Update()
	{
		if (this.mTrans == null) this.mTrans = this.transform;
		float size = 2f / this.activeHeight;
		Vector3 ls = this.mTrans.localScale;
		if (ls.x != size || ls.y != size || ls.z != size)
			this.mTrans.localScale = new Vector3(size, size, size);
	}

	public static void Broadcast(string funcName, object param)
	{
		foreach (UIRoot root in mRoots.ToArray())
			if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}
