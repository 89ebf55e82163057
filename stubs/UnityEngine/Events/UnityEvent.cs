// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent listener lists).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Listeners sit in a plain list and run in the order they were added, over a copy taken at the
	/// start of each call, so adding or removing one during a call only counts from the next call.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract partial class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();
		public void RemoveAllListeners() { this.listeners.Clear(); }
		public int GetPersistentEventCount() { return this.PersistentCount; }
		internal void Add(Delegate d) { if (d != null) this.listeners.Add(d); }
		internal void Remove(Delegate d) { int i = this.listeners.LastIndexOf(d); if (i >= 0) this.listeners.RemoveAt(i); }
		// Each listener is called in order; one that throws is logged and the rest still run.
		internal void Raise(params object[] args)
		{
			this.CallPersistent(args);
			foreach (Delegate d in this.listeners.ToArray())
			{
				try { d.DynamicInvoke(args); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}
	}

	[Serializable]
	public partial class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { this.Add(call); }
		public void RemoveListener(UnityAction call) { this.Remove(call); }
		public void Invoke() { this.CallPersistent(null); foreach (Delegate d in this.listeners.ToArray()) { try { ((UnityAction)d)(); } catch (Exception e) { Debug.LogException(e); } } }
	}
	[Serializable]
	public abstract partial class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { this.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { this.Remove(call); }
		public void Invoke(T0 arg0) { this.Raise(arg0); }
	}
	[Serializable]
	public abstract partial class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { this.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { this.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { this.Raise(arg0, arg1); }
	}
	[Serializable]
	public abstract partial class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { this.Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { this.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { this.Raise(arg0, arg1, arg2); }
	}
}
