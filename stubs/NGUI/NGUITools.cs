// Stand-in for NGUI 2.x NGUITools: the helpers the game calls (AddChild, FindInParents, FindCameraForLayer).
using UnityEngine;

public static class NGUITools
{
	// A new empty child object on the parent's layer.
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// A copy of prefab made a child of parent, at the parent's origin with unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The first T on go or above it.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}

	// The camera that draws the given layer: an NGUI event camera first, then any camera.
	public static Camera FindCameraForLayer(int layer)
	{
		UICamera ui = UICamera.FindCameraForLayer(layer);
		if (ui != null) return ui.cachedCamera;
		int layerMask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if ((cam.cullingMask & layerMask) != 0)
				return cam;
		return null;
	}
}
