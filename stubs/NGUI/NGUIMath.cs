// Stand-in for NGUI 2.x NGUIMath: angle wrapping and widget bounds.
using UnityEngine;

public static class NGUIMath
{
	// The same angle in -180..180 degrees.
	public static float WrapAngle(float angle)
	{
		while (angle > 180f) angle -= 360f;
		while (angle < -180f) angle += 360f;
		return angle;
	}

	// Bounds of every widget under child (child included), in root's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		if (child == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			Vector3 min, max;
			w.GetLocalCorners(out min, out max);
			Transform t = w.cachedTransform;
			Vector3[] corners =
			{
				new Vector3(min.x, min.y, 0f), new Vector3(min.x, max.y, 0f),
				new Vector3(max.x, max.y, 0f), new Vector3(max.x, min.y, 0f),
			};
			foreach (Vector3 c in corners)
			{
				Vector3 v = t.TransformPoint(c);
				if (root != null) v = root.InverseTransformPoint(v);
				vMin = Vector3.Min(vMin, v);
				vMax = Vector3.Max(vMax, v);
			}
		}
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}
}
