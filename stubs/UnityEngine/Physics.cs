// Stand-in for the Unity engine: colliders and rigid bodies keep their settings; there is no physics simulation.
// A 3D ray cast hits the axis-aligned bounds of the active, enabled colliders, nearest first.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// These bounds are the transform's position and lossy scale, not the collider's shape as
		/// in Unity.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(this.transform.position, this.transform.lossyScale); } }
		// The ray against the bounds (slabs): where it enters them, within maxDistance.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			Bounds b = this.bounds;
			float near = 0f, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (d == 0f) { if (o < b.min[i] || o > b.max[i]) return false; continue; }
				float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far) return false;
			}
			// normal is never set and stays zero, unlike Unity, which gives the surface normal at
			// the hit point.
			hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = this };
			return true;
		}
	}
	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { Vector3 s = Vector3.Scale(this.size, this.transform.lossyScale); return new Bounds(this.transform.TransformPoint(this.center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
	}
	public partial class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
	public partial class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

	public partial class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Bounds bounds { get { return new Bounds(this.transform.position, this.transform.lossyScale); } }
		/// <summary>
		/// OverlapPoint tests the transform-based bounds and ignores offset and the collider's
		/// shape, which Unity uses.
		/// </summary>
		public bool OverlapPoint(Vector2 point) { return this.bounds.Contains(new Vector3(point.x, point.y, this.transform.position.z)); }
	}
	public partial class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
	public partial class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
	public partial class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
		public int pathCount { get; set; } = 1;
		/// <summary>
		/// index is ignored, so every path is the one points array, and pathCount does not follow
		/// SetPath. Unity keeps separate paths.
		/// </summary>
		public Vector2[] GetPath(int index) { return this.points; }
		public void SetPath(int index, Vector2[] points) { this.points = points; }
	}

	public partial class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get { return this.bodyType == RigidbodyType2D.Kinematic; } set { this.bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public RigidbodyType2D bodyType { get; set; }
		public bool simulated { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		// Forces change velocity at once (impulse) or over one fixed step (force); nothing moves it.
		public void AddForce(Vector2 force) { this.AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (this.isKinematic || this.mass <= 0f) return;
			this.velocity += force / this.mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}
		public void AddTorque(float torque) { this.AddTorque(torque, ForceMode2D.Force); }
		public void AddTorque(float torque, ForceMode2D mode)
		{
			if (this.isKinematic || this.mass <= 0f) return;
			this.angularVelocity += torque / this.mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) * Mathf.Rad2Deg;
		}
		public void MovePosition(Vector2 position) { this.transform.position = new Vector3(position.x, position.y, this.transform.position.z); }
		/// <summary>
		/// Sleep and WakeUp do nothing here, unlike Unity, where they change the body's sleep
		/// state.
		/// </summary>
		public void Sleep() { }
		public void WakeUp() { }
	}

	public partial class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public void AddForce(Vector3 force) { this.AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Only Impulse skips the time step, so VelocityChange and Acceleration are still divided
		/// by mass and scaled by fixedDeltaTime. Unity ignores mass for both and does not scale
		/// VelocityChange by time.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { if (!this.isKinematic) this.velocity += force / this.mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime); }
	}

	public partial struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return this.collider != null ? this.collider.transform : null; } }
	}
	public partial struct RaycastHit2D
	{
		public Vector2 point { get; set; }
		public Collider2D collider { get; set; }
		public Transform transform { get { return this.collider != null ? this.collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public partial class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in EngineLoop.FindObjects(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
	public partial class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		/// <summary>
		/// Physics2D queries never hit here: Raycast gives an empty hit, which is false as a bool,
		/// and OverlapPoint gives null. Unity tests the 2D colliders.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return default(RaycastHit2D); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return default(RaycastHit2D); }
		public static Collider2D OverlapPoint(Vector2 point) { return null; }
	}
}
