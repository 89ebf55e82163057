// The host's part of the engine: the scenes of the UGUI event machines F0 and H0 (MACHINE-F0nn, MACHINE-H0nn). The
// scene files are not in the tree. The machine's plain form (Resources/Games/<family>/<code>.prefab: its objects and the
// references between them) is made under an inactive root, the machine's Inspector tables
// (Resources/Games/<family>/SlotInfo.json) are written into its SlotInfo, every reference the form leaves unset is
// made as a plain child object (as the scene would have held one), and the root is activated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;

namespace Player
{
	public class EventMachineScene : MonoBehaviour
	{
		/// <summary>How deep made child objects get their own references made.</summary>
		public static int WireDepth = 3;

		[ModuleInitializer]
		internal static void Register()
		{
			Assembly own = typeof(EventMachineScene).Assembly;
			if (!PlayerHost.SearchAssemblies.Contains(own)) PlayerHost.SearchAssemblies.Add(own);
			foreach (string family in new[] { "F0", "H0" })
				for (int category = 0; category < 100; category++)
					PlayerHost.SceneMap["MACHINE-" + family + category.ToString("00")] = typeof(EventMachineScene).FullName;
		}

		void Awake()
		{
			string scene = EngineLoop.ActiveScene;
			string code = scene.Substring(scene.LastIndexOf('-') + 1);
			string family = code.Substring(0, 2);
			GameObject form = Resources.Load("Games/" + family + "/" + code, typeof(GameObject)) as GameObject;
			if (form == null)
			{
				Debug.LogError("EventMachineScene: no form Games/" + family + "/" + code);
				return;
			}
			GameObject root = new GameObject(scene);
			root.SetActive(false);
			GameObject machine = (GameObject)Instantiate(form, root.transform);
			machine.name = form.name;
			TextAsset tables = Resources.Load("Games/" + family + "/SlotInfo", typeof(TextAsset)) as TextAsset;
			foreach (MonoBehaviour c in machine.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (tables != null && c.GetType().Name == "SlotInfo") JsonUtility.FromJsonOverwrite(tables.text, c);
				Wire(c, c, c.GetType(), 0);
			}
			root.SetActive(true);
		}

		static bool IsNull(object value)
		{
			return value == null || value is UnityEngine.Object o && o == null;
		}

		/// <summary>The machine itself and the singletons are made once by the form, never as references.</summary>
		static bool Makeable(Type t)
		{
			if (t.IsAbstract || t.IsGenericTypeDefinition) return false;
			for (Type b = t; b != null; b = b.BaseType)
				if (b.Name == "GameMain" || b.IsGenericType && b.Name.StartsWith("Singleton", StringComparison.Ordinal)) return false;
			return true;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			bool component = typeof(Component).IsAssignableFrom(type);
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (component && (f.IsPublic ? f.IsDefined(typeof(NonSerializedAttribute)) : !f.IsDefined(typeof(SerializeField)))) continue;
					if (!component && !f.IsPublic) continue;
					yield return f;
				}
		}

		static void Wire(object target, Component owner, Type type, int depth)
		{
			foreach (FieldInfo f in Fields(type))
			{
				Type t = f.FieldType;
				if (!IsNull(f.GetValue(target))) continue;
				object made = null;
				if (t == typeof(string)) made = "";
				else if (t.IsArray) made = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) made = Activator.CreateInstance(t);
				else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) made = Activator.CreateInstance(t);
				else if (depth < WireDepth && (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) && Makeable(t)))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.parent = owner.transform;
					if (t == typeof(GameObject)) made = child;
					else if (typeof(Transform).IsAssignableFrom(t)) made = t == typeof(Transform) ? child.transform : child.AddComponent(t);
					else
					{
						Component c = child.AddComponent(t);
						if (c is MonoBehaviour) Wire(c, c, t, depth + 1);
						made = c;
					}
				}
				else if (!typeof(UnityEngine.Object).IsAssignableFrom(t) && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && depth < WireDepth)
				{
					made = Activator.CreateInstance(t);
					Wire(made, owner, t, depth + 1);
				}
				if (made != null) f.SetValue(target, made);
			}
		}
	}
}
