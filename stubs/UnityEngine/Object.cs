// Stand-in for the Unity engine: UnityEngine.Object (identity, destroyed-is-null, Destroy/Instantiate/Find).
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed object equals null and converts to false, live objects compare by reference, and
	/// destroying, cloning and searching go through EngineLoop.
	/// </summary>
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public partial class Object
	{
		static int nextId;
		readonly int instanceId = System.Threading.Interlocked.Increment(ref nextId);
		internal bool destroyed;
		internal bool destroyQueued;
		string objectName = "";

		public virtual string name { get { return this.objectName; } set { this.objectName = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return this.instanceId; }
		public override int GetHashCode() { return this.instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && this.destroyed); }
		public override string ToString() { return this.name + " (" + this.GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destroy at the end of the current frame (or after t seconds of game time).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored, while Unity logs an error and keeps an asset unless it
		/// is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			EngineLoop.DestroyNow(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		/// <summary>
		/// A child object marks its root here, while Unity warns that this only works for root
		/// objects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		internal virtual void OnDestroyedByEngine() { this.destroyed = true; }

		#region Instantiate
		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return EngineLoop.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return EngineLoop.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return EngineLoop.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineLoop.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)EngineLoop.Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineLoop.Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)EngineLoop.Clone(original, parent, true, position, rotation); }
		#endregion

		#region Find
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindObjects(type, false)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindObjects(type, false).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return EngineLoop.FindObjects(type, true).ToArray(); }
		#endregion
	}
}
