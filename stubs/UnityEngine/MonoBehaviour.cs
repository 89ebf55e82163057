// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (coroutines, Invoke, life cycle run by EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Coroutines and Invoke calls are run by EngineLoop; pending Invoke calls sit in invokes,
		/// which CancelInvoke and IsInvoking read and edit directly.
		/// </summary>
		internal readonly List<EngineLoop.InvokeEntry> invokes = new List<EngineLoop.InvokeEntry>();

		public bool useGUILayout { get; set; } = true;
		public static void print(object message) { Debug.Log(message); }

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return this.StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(this.GetType(), methodName, value != null ? 1 : -1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return r is IEnumerator e ? EngineLoop.StartCoroutine(this, e, methodName) : null;
		}
		[Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return this.StartCoroutine(routine); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.Routine == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.MethodName == methodName); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }
		#endregion

		#region Invoke
		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { this.invokes.Clear(); }
		public void CancelInvoke(string methodName) { this.invokes.RemoveAll(i => i.MethodName == methodName); }
		public bool IsInvoking() { return this.invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return this.invokes.Exists(i => i.MethodName == methodName); }
		#endregion
	}
}
