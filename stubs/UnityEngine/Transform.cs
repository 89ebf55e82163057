// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy and local/world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public partial class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		#region Local and world values
		public Vector3 localPosition { get { return this.localPos; } set { this.localPos = value; this.hasChanged = true; } }
		public Quaternion localRotation { get { return this.localRot; } set { this.localRot = value; this.hasChanged = true; } }
		public Vector3 localScale { get { return this.localScl; } set { this.localScl = value; this.hasChanged = true; } }
		public Vector3 localEulerAngles { get { return this.localRot.eulerAngles; } set { this.localRotation = Quaternion.Euler(value); } }
		public bool hasChanged { get; set; }

		public Vector3 position
		{
			get { return this.parentTransform == null ? this.localPos : this.parentTransform.TransformPoint(this.localPos); }
			set { this.localPosition = this.parentTransform == null ? value : this.parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return this.parentTransform == null ? this.localRot : this.parentTransform.rotation * this.localRot; }
			set { this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return this.rotation.eulerAngles; } set { this.rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return this.parentTransform == null ? this.localScl : Vector3.Scale(this.parentTransform.lossyScale, this.localScl); } }

		public Vector3 right { get { return this.rotation * Vector3.right; } set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return this.rotation * Vector3.up; } set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return this.rotation * Vector3.forward; } set { this.rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = this.localRot * Vector3.Scale(this.localScl, p) + this.localPos;
			return this.parentTransform == null ? r : this.parentTransform.TransformPoint(r);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return this.TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (this.parentTransform != null) p = this.parentTransform.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(this.localRot) * (p - this.localPos);
			return new Vector3(Div(r.x, this.localScl.x), Div(r.y, this.localScl.y), Div(r.z, this.localScl.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return this.InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return this.rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(this.rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return this.TransformPoint(v) - this.TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 v) { return this.InverseTransformPoint(v) - this.InverseTransformPoint(Vector3.zero); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void SetPositionAndRotation(Vector3 p, Quaternion r) { this.position = p; this.rotation = r; }
		public void Translate(Vector3 t) { this.Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { this.position += relativeTo == Space.World ? t : this.TransformDirection(t); }
		public void Translate(float x, float y, float z) { this.Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { this.Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 t, Transform relativeTo) { this.position += relativeTo != null ? relativeTo.TransformDirection(t) : t; }
		public void Rotate(Vector3 eulers) { this.Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion e = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) this.localRotation = this.localRot * e;
			else this.rotation = e * this.rotation;
		}
		public void Rotate(float x, float y, float z) { this.Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { this.Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { this.Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) this.localRotation = this.localRot * Quaternion.AngleAxis(angle, axis);
			else this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			this.position = point + q * (this.position - point);
			this.rotation = q * this.rotation;
		}
		public void LookAt(Transform target) { if (target != null) this.LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { this.LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { this.rotation = Quaternion.LookRotation(worldPosition - this.position, worldUp); }
		#endregion

		#region Hierarchy
		public Transform parent { get { return this.parentTransform; } set { this.SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return this.children.Count; } }
		public Transform GetChild(int index) { return this.children[index]; }

		public void SetParent(Transform p) { this.SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, this.parentTransform)) return;
			for (Transform t = p; t != null; t = t.parentTransform) if (ReferenceEquals(t, this)) return;
			Vector3 wp = this.position; Quaternion wr = this.rotation; Vector3 ws = this.lossyScale;
			if (this.parentTransform != null) this.parentTransform.children.Remove(this);
			this.parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				this.position = wp;
				this.rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				this.localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (this.owner != null && p != null && p.owner != null && p.owner.isTemplate != this.owner.isTemplate) EngineLoop.SetTemplate(this.owner, p.owner.isTemplate);
			if (this.owner != null) EngineLoop.RefreshActive(this.owner);
		}
		internal void SetParentQuiet(Transform p)
		{
			if (this.parentTransform != null) this.parentTransform.children.Remove(this);
			this.parentTransform = p;
			if (p != null) p.children.Add(this);
		}
		public void DetachChildren() { foreach (Transform c in this.children.ToArray()) c.SetParent(null, true); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTransform) if (ReferenceEquals(t, p)) return true; return false; }

		public int GetSiblingIndex() { return this.parentTransform == null ? EngineLoop.RootIndex(this) : this.parentTransform.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// A transform with no parent is left where it is here, unlike Unity, which reorders
			// root objects within their scene.
			if (this.parentTransform == null) return;
			List<Transform> list = this.parentTransform.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}
		public void SetAsFirstSibling() { this.SetSiblingIndex(0); }
		public void SetAsLastSibling() { this.SetSiblingIndex(int.MaxValue); }

		// Find a child by name, or by a path "a/b/c" below this transform.
		public Transform Find(string n)
		{
			if (n == null) return null;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.children) if (c.owner != null && !c.owner.destroyed && c.owner.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string n) { return this.Find(n); }
		public IEnumerator GetEnumerator() { return this.children.ToArray().GetEnumerator(); }
		#endregion
	}

	public partial class RectTransform : Transform
	{
		/// <summary>
		/// anchoredPosition is read straight from localPosition, with no regard to anchors or
		/// pivot, unlike Unity, where the two match only when the anchor reference point sits at
		/// the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition { get { return this.localPosition; } set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); } }
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// offsetMin and offsetMax are stored apart here and never change sizeDelta or
		/// anchoredPosition, unlike Unity, where setting them moves the edges and so changes both.
		/// </summary>
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		/// <summary>
		/// The size comes from sizeDelta alone, unlike Unity, where stretched anchors add the
		/// parent's size; for example, anchors from 0 to 1 under a parent 800 wide with sizeDelta.x
		/// of -20 give a width of 780 in Unity but -20 here.
		/// </summary>
		public Rect rect { get { return new Rect(-this.pivot.x * this.sizeDelta.x, -this.pivot.y * this.sizeDelta.y, this.sizeDelta.x, this.sizeDelta.y); } }
	}
}
