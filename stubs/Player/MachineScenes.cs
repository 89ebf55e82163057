// The host's part of the engine: the machine scenes (MACHINE-<code><category>, e.g. MACHINE-A001). The scene
// files are not in the tree; a machine scene starts from its game's classes, found by their AddComponentMenu
// path (EVDALIX/SLOTS/<family>/<code>/...): the family's machine class, and the classes of the variant <code>.
// The references the scene would have set (child widgets, panels, labels) are made as plain child objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Hosting;

namespace Player
{
	public class MachineScene : MonoBehaviour
	{
		/// <summary>How deep the made child objects get their own references made.</summary>
		public static int WireDepth = 4;

		[ModuleInitializer]
		internal static void Register()
		{
			Assembly own = typeof(MachineScene).Assembly;
			if (!PlayerHost.SearchAssemblies.Contains(own)) PlayerHost.SearchAssemblies.Add(own);
			// Every machine family of the game, every slot category (two digits).
			foreach (string family in new[] { "A0", "B0", "C0", "D0", "E0", "F0", "G0", "H0" })
			{
				for (int category = 0; category < 100; category++)
				{
					string scene = "MACHINE-" + family + category.ToString("00");
					if (!PlayerHost.SceneMap.ContainsKey(scene)) PlayerHost.SceneMap[scene] = typeof(MachineScene).FullName;
				}
			}
		}

		static string[] MenuParts(Type t)
		{
			AddComponentMenu m = t.GetCustomAttribute<AddComponentMenu>(false);
			return m == null || m.componentMenu == null ? new string[0] : m.componentMenu.Split('/');
		}

		static IEnumerable<Type> GameTypes()
		{
			foreach (Assembly a in PlayerHost.SearchAssemblies.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(x => x.GetName().Name == "Game")).Distinct())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
				{
					if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) yield return t;
				}
			}
		}

		/// <summary>The machine class and the variant's own classes of a scene ("MACHINE-A004": A0's machine, A004's classes).</summary>
		public static List<Type> StartClasses(string scene)
		{
			List<Type> result = new List<Type>();
			int dash = scene.LastIndexOf('-');
			if (dash < 0 || scene.Length < dash + 3) return result;
			string code = scene.Substring(dash + 1);
			string family = code.Substring(0, 2);
			List<Type> types = GameTypes().ToList();
			Type machine = types.FirstOrDefault(t => { string[] p = MenuParts(t); return p.Length >= 4 && p[1] == "SLOTS" && p[2] == family && p.Last().EndsWith("Machine", StringComparison.Ordinal); });
			if (machine != null) result.Add(machine);
			result.AddRange(types.Where(t => { string[] p = MenuParts(t); return p.Length >= 4 && p[1] == "SLOTS" && p[2] == family && p[3] == code && t != machine; }));
			return result;
		}

		void Awake()
		{
			string scene = EngineLoop.ActiveScene;
			List<Type> classes = StartClasses(scene);
			if (classes.Count == 0)
			{
				Debug.LogError("MachineScene: no classes for " + scene);
				return;
			}
			// The objects are made inactive, wired, then activated, so their Awake sees the references.
			GameObject root = new GameObject(scene);
			root.SetActive(false);
			foreach (Type type in classes)
			{
				GameObject go = root;
				if (type != classes[0])
				{
					go = new GameObject(type.Name);
					go.transform.parent = root.transform;
				}
				Component c = go.AddComponent(type);
				if (c != null) Wire(c, 0);
			}
			root.SetActive(true);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (f.IsPublic ? f.IsDefined(typeof(NonSerializedAttribute)) : !f.IsDefined(typeof(SerializeField))) continue;
					yield return f;
				}
			}
		}

		/// <summary>
		/// Gives the component what the scene would: a child object for each unset object or component
		/// reference, empty arrays and lists, empty strings.
		/// </summary>
		public static void Wire(Component component, int depth)
		{
			foreach (FieldInfo f in SerializedFields(component.GetType()))
			{
				if (f.GetValue(component) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(component, "");
				else if (t.IsArray) f.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(component, Activator.CreateInstance(t));
				else if (depth >= WireDepth) continue;
				else if (t == typeof(GameObject))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.parent = component.transform;
					f.SetValue(component, child);
				}
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Transform).IsAssignableFrom(t))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.parent = component.transform;
					Component c = child.AddComponent(t);
					if (c != null) { f.SetValue(component, c); Wire(c, depth + 1); }
				}
				else if (typeof(Transform).IsAssignableFrom(t))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.parent = component.transform;
					f.SetValue(component, child.transform);
				}
			}
		}
	}
}
