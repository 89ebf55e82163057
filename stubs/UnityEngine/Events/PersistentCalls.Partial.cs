// Stand-in for the Unity engine: a UnityEvent's persistent listeners (those the Inspector stores with the scene: a target
// object, a method name and, for a method of one argument, the argument the Inspector holds or the event's own). They
// are called before the listeners added by code, and RemoveAllListeners leaves them. A GameObject target means the
// first of its MonoBehaviours that has the method, else its own (SetActive).
using System;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine.Events
{
	public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public PersistentListenerMode mode = PersistentListenerMode.Void;
		public int intArgument;
		public float floatArgument;
		public string stringArgument;
		public bool boolArgument;
		public Object objectArgument;
	}

	public abstract partial class UnityEventBase
	{
		[SerializeField] PersistentCall[] m_PersistentCalls = new PersistentCall[0];

		internal int PersistentCount { get { return this.m_PersistentCalls.Length; } }

		internal void CallPersistent(object[] args)
		{
			foreach (PersistentCall call in this.m_PersistentCalls)
			{
				if (call == null || call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
				int argc = call.mode == PersistentListenerMode.Void ? 0 : (call.mode == PersistentListenerMode.EventDefined ? (args ?? new object[0]).Length : 1);
				Object receiver = call.target;
				MethodInfo m = null;
				if (call.target is GameObject go)
				{
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed && (m = EngineLoop.FindMethod(b.GetType(), call.methodName, argc)) != null) { receiver = b; break; }
				}
				if (m == null) m = EngineLoop.FindMethod(call.target.GetType(), call.methodName, argc);
				if (m == null) { Debug.LogWarning("UnityEvent: no method '" + call.methodName + "' on " + call.target.name); continue; }
				object[] pass = m.GetParameters().Length == 0 ? null
					: call.mode == PersistentListenerMode.EventDefined ? args
					: new object[] { call.mode == PersistentListenerMode.Int ? call.intArgument : call.mode == PersistentListenerMode.Float ? call.floatArgument
						: call.mode == PersistentListenerMode.String ? call.stringArgument : call.mode == PersistentListenerMode.Bool ? call.boolArgument : (object)call.objectArgument };
				try { m.Invoke(receiver, pass); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}
	}
}
