// Stand-in for the Unity engine: UnityEngine.GameObject (components, active state, messages, find).
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		/// <summary>
		/// Components live in a list whose first entry is always the Transform, and lookups skip
		/// those flagged destroyed; activity, messages, find and component creation go through
		/// EngineLoop. Objects built with template true stand for prefabs: they are never
		/// registered, and the child and parent searches treat them as active.
		/// </summary>
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeSelfFlag = true;
		internal bool activeInHierarchyCache;
		internal bool isTemplate;           // a prefab loaded from Resources: no life cycle, not in the scene
		internal bool dontDestroyOnLoad;
		internal string sceneName = "";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			EngineLoop.Register(this);
			this.activeInHierarchyCache = true;
			if (components != null) foreach (Type t in components) this.AddComponent(t);
		}
		internal GameObject(string name, bool template)
		{
			this.name = name;
			this.isTemplate = template;
			this.transformComponent = new Transform();
			this.transformComponent.AttachTo(this);
			this.components.Add(this.transformComponent);
		}

		public Transform transform { get { return this.transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted, unlike Unity, which throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public bool activeSelf { get { return this.activeSelfFlag; } }
		public bool activeInHierarchy { get { return !this.destroyed && !this.isTemplate && this.activeInHierarchyCache; } }
		[Obsolete] public bool active { get { return this.activeInHierarchy; } set { this.SetActive(value); } }
		public bool CompareTag(string t) { return this.tag == t; }

		public void SetActive(bool value)
		{
			if (this.destroyed || this.activeSelfFlag == value) return;
			this.activeSelfFlag = value;
			EngineLoop.RefreshActive(this);
		}
		[Obsolete] public void SetActiveRecursively(bool state)
		{
			this.SetActive(state);
			foreach (Transform c in this.transform) c.gameObject.SetActiveRecursively(state);
		}

		#region Components
		public Component AddComponent(Type type) { return EngineLoop.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)EngineLoop.AddComponent(this, typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = EngineLoop.FindType(className);
			return t == null ? null : this.AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)this.GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in this.components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public bool TryGetComponent<T>(out T component) { component = this.GetComponent<T>(); return component != null; }

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in this.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T[] GetComponents<T>() { return Array.ConvertAll(this.GetComponents(typeof(T)), c => (T)(object)c); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(this.GetComponents<T>()); }

		public Component GetComponentInChildren(Type type) { return this.GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			// As in Unity, the object itself is searched whatever its activity; only children must be active.
			Component c = this.GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in this.transform)
			{
				if (!includeInactive && !child.gameObject.activeInHierarchy && !child.gameObject.isTemplate) continue;
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)this.GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type) { return this.GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !this.activeInHierarchy && !this.isTemplate) return;
			list.AddRange(this.GetComponents(type));
			foreach (Transform child in this.transform) child.gameObject.CollectInChildren(type, includeInactive, list);
		}
		public T[] GetComponentsInChildren<T>() { return this.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(this.GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(this.GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { this.GetComponentsInChildren(false, results); }

		public Component GetComponentInParent(Type type) { return this.GetComponentInParent(type, false); }
		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (Transform t = this.transform; t != null; t = t.parent)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isTemplate) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)this.GetComponentInParent(typeof(T), false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)this.GetComponentInParent(typeof(T), includeInactive); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			for (Transform t = this.transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.isTemplate) list.AddRange(t.gameObject.GetComponents(type));
			return list.ToArray();
		}
		public T[] GetComponentsInParent<T>() { return this.GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return Array.ConvertAll(this.GetComponentsInParent(typeof(T), includeInactive), c => (T)(object)c); }
		#endregion

		#region Messages
		public void SendMessage(string methodName) { EngineLoop.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineLoop.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineLoop.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.SendMessage(this, methodName, value, true, options); }
		public void SendMessageUpwards(string methodName) { this.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { this.SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { this.SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = this.transform; t != null; t = t.parent)
				any |= EngineLoop.SendMessage(t.gameObject, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { this.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { this.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { this.BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = this.Broadcast(methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object parameter)
		{
			if (!this.activeInHierarchy) return false;
			bool any = EngineLoop.SendMessage(this, methodName, parameter, parameter != null, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in this.transform) any |= child.gameObject.Broadcast(methodName, parameter);
			return any;
		}
		#endregion

		#region Find
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (!go.activeInHierarchy || go.name != first) continue;
				if (rooted && go.transform.parent != null) continue;
				if (slash < 0) return go;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, and null from
			// FindGameObjectWithTag, unlike Unity, which throws.
			return EngineLoop.AllGameObjects().FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
		#endregion

		/// <summary>
		/// Unity also adds a mesh filter, a renderer and a matching collider; this only makes an
		/// empty object named after the type, such as Cube.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
