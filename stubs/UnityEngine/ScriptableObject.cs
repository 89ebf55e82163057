// Stand-in for the Unity engine: UnityEngine.ScriptableObject (data assets; Awake/OnEnable when created).
using System;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			EngineLoop.RegisterAsset(so);
			EngineLoop.Call(so, "Awake");
			EngineLoop.Call(so, "OnEnable");
			return so;
		}
		public static ScriptableObject CreateInstance(string className) { Type t = EngineLoop.FindType(className); return t == null ? null : CreateInstance(t); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public void SetDirty() { }
	}
}
