// Stand-in for the Unity engine: UnityEngine.Component and UnityEngine.Behaviour.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject owner;

		internal void AttachTo(GameObject go) { this.owner = go; }

		public GameObject gameObject { get { return this.owner; } }
		public Transform transform { get { return this.owner?.transformComponent; } }
		public override string name { get { return this.owner != null ? this.owner.name : base.name; } set { if (this.owner != null) this.owner.name = value; else base.name = value; } }
		public string tag { get { return this.owner.tag; } set { this.owner.tag = value; } }
		public bool CompareTag(string t) { return this.owner.CompareTag(t); }

		public Component GetComponent(Type type) { return this.owner.GetComponent(type); }
		public T GetComponent<T>() { return this.owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return this.owner.GetComponent(type); }
		public bool TryGetComponent<T>(out T component) { return this.owner.TryGetComponent(out component); }
		public Component[] GetComponents(Type type) { return this.owner.GetComponents(type); }
		public T[] GetComponents<T>() { return this.owner.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { this.owner.GetComponents(results); }
		public Component GetComponentInChildren(Type t) { return this.owner.GetComponentInChildren(t); }
		public Component GetComponentInChildren(Type t, bool includeInactive) { return this.owner.GetComponentInChildren(t, includeInactive); }
		public T GetComponentInChildren<T>() { return this.owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return this.owner.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t) { return this.owner.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return this.owner.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return this.owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return this.owner.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { this.owner.GetComponentsInChildren(results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { this.owner.GetComponentsInChildren(includeInactive, results); }
		public Component GetComponentInParent(Type t) { return this.owner.GetComponentInParent(t); }
		public T GetComponentInParent<T>() { return this.owner.GetComponentInParent<T>(); }
		public T GetComponentInParent<T>(bool includeInactive) { return this.owner.GetComponentInParent<T>(includeInactive); }
		public Component[] GetComponentsInParent(Type t, bool includeInactive = false) { return this.owner.GetComponentsInParent(t, includeInactive); }
		public T[] GetComponentsInParent<T>() { return this.owner.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return this.owner.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { this.owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { this.owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { this.owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { this.owner.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { this.owner.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { this.owner.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { this.owner.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { this.owner.SendMessageUpwards(methodName, options); }
		public void BroadcastMessage(string methodName) { this.owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { this.owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { this.owner.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { this.owner.BroadcastMessage(methodName, parameter, options); }
	}

	public partial class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken;
		internal bool enabledCalled;   // OnEnable delivered and OnDisable not yet
		internal bool started;

		public bool enabled
		{
			get { return this.enabledFlag; }
			set
			{
				if (this.enabledFlag == value) return;
				this.enabledFlag = value;
				EngineLoop.RefreshBehaviour(this);
			}
		}
		public bool isActiveAndEnabled { get { return this.enabledFlag && this.owner != null && this.owner.activeInHierarchy && !this.destroyed; } }
	}
}
