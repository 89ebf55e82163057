// Stand-in for the Sprite Slicer 2D asset (cuts 2D sprites along a line), with the game's overload that picks
// targets by object name. A target is an active object with an enabled Collider2D; it is cut when the segment
// passes right through its bounds. Each cut object gets OnSpriteSliced(SpriteSlicer2DSliceInfo) and is listed
// in the result. There is no sprite mesh, so no pieces are made: with `special` or destroySlicedObjects false the
// object stays whole, otherwise it is destroyed.
using System.Collections.Generic;
using UnityEngine;

public class SpriteSlicer2DSliceInfo
{
	public GameObject SlicedObject { get; set; }
	public Vector2 SliceEnterWorldPosition { get; set; }
	public Vector2 SliceExitWorldPosition { get; set; }
	public List<GameObject> ChildObjects { get; set; } = new List<GameObject>();
}

public static class SpriteSlicer2D
{
	public static void SliceAllSprites(Vector3 worldStartPoint, Vector3 worldEndPoint, bool destroySlicedObjects, ref List<SpriteSlicer2DSliceInfo> slicedObjectInfo, string targetName, bool special)
	{
		if (slicedObjectInfo == null) slicedObjectInfo = new List<SpriteSlicer2DSliceInfo>();
		else slicedObjectInfo.Clear();

		Vector2 a = worldStartPoint, b = worldEndPoint;
		foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
		{
			if (col == null || !col.enabled || !col.gameObject.activeInHierarchy) continue;
			if (!string.IsNullOrEmpty(targetName) && col.gameObject.name != targetName) continue;

			Bounds bounds = col.bounds;
			Vector2 enter, exit;
			if (!ClipSegment(a, b, bounds.min, bounds.max, out enter, out exit)) continue;

			var info = new SpriteSlicer2DSliceInfo { SlicedObject = col.gameObject, SliceEnterWorldPosition = enter, SliceExitWorldPosition = exit };
			slicedObjectInfo.Add(info);
			col.gameObject.SendMessage("OnSpriteSliced", info, SendMessageOptions.DontRequireReceiver);
			if (destroySlicedObjects && !special) Object.Destroy(col.gameObject);
		}
	}

	// Where segment a-b enters and leaves the box; false unless both ends lie outside it (a full cut).
	static bool ClipSegment(Vector2 a, Vector2 b, Vector2 min, Vector2 max, out Vector2 enter, out Vector2 exit)
	{
		enter = exit = Vector2.zero;
		float t0 = 0f, t1 = 1f;
		Vector2 d = b - a;
		float[] p = { -d.x, d.x, -d.y, d.y };
		float[] q = { a.x - min.x, max.x - a.x, a.y - min.y, max.y - a.y };
		for (int i = 0; i < 4; i++)
		{
			if (p[i] == 0f)
			{
				if (q[i] < 0f) return false;
				continue;
			}
			float t = q[i] / p[i];
			if (p[i] < 0f) { if (t > t1) return false; if (t > t0) t0 = t; }
			else { if (t < t0) return false; if (t < t1) t1 = t; }
		}
		if (t0 <= 0f || t1 >= 1f) return false;
		enter = a + d * t0;
		exit = a + d * t1;
		return true;
	}
}
