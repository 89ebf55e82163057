// Stand-in for NGUI 2.x UICamera (locally extended with a static Sort): the event cameras, kept ordered by
// camera depth, highest first. There is no input, so no events are raised by it.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();


	Camera mCam;

	public Camera cachedCamera { get { if (this.mCam == null) this.mCam = this.GetComponent<Camera>(); return this.mCam; } }

	public static UICamera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		foreach (UICamera cam in mList)
		{
			Camera uc = cam != null ? cam.cachedCamera : null;
			if (uc != null && (uc.cullingMask & layerMask) != 0) return cam;
		}
		return null;
	}

	// Orders the event cameras by depth, highest first (the order events are handled in).
	public static void Sort()
	{
		mList.RemoveAll(c => c == null);
		mList.Sort((a, b) =>
		{
			float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f;
			float db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
			return db.CompareTo(da);
		});
	}

	protected virtual void Awake()
	{
		mList.Add(this);
		Sort();
	}

	protected virtual void OnDestroy()
	{
		mList.Remove(this);
	}
}
