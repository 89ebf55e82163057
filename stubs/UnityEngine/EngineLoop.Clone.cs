// Stand-in for the Unity engine: Instantiate (copies an object hierarchy and its serialized fields).
#pragma warning disable SYSLIB0050 // the engine's own serialization rules read [NonSerialized] and [Serializable]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Hosting
{
	public static partial class EngineLoop
	{
		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) RegisterAsset(copy);
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CloneTree(srcGo, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform, st = srcGo.transform;
			if (parent != null)
			{
				rt.SetParentQuiet(parent);
				if (worldStays && position == null) { rt.position = st.position; rt.rotation = st.rotation; }
			}
			if (position != null) rt.position = position.Value;
			if (rotation != null) rt.rotation = rotation.Value;
			bool template = parent != null && parent.gameObject.isTemplate;
			if (!template)
			{
				SetTemplate(root, false);
				RefreshActive(root);
			}
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, isStatic = src.isStatic };
			go.activeSelfFlag = src.activeSelfFlag;
			if (src.transform.GetType() != typeof(Transform)) ReplaceTransform(go, src.transform.GetType());
			Transform t = go.transform, s = src.transform;
			CopyFields(s, t, map);
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			map[src] = go;
			map[s] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.AttachTo(go);
				if (n is Behaviour nb) nb.enabledFlag = ((Behaviour)c).enabledFlag;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParentQuiet(t);
			}
			return go;
		}

		// Copies the fields the engine would serialize (all fields for the engine's own stand-in types).
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 && !engineType) continue;
					bool filled = src is Object so && PrefabFilled(so, f);
					if (!engineType && !filled && (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true) || !Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
					if (filled) MarkPrefabFilled((Object)dst, f);
				}
			}
		}

		// Fields a prefab's JSON set on an object: copied by Instantiate whatever the engine's own rules say.
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Object, HashSet<FieldInfo>> prefabFilled = new System.Runtime.CompilerServices.ConditionalWeakTable<Object, HashSet<FieldInfo>>();
		internal static void MarkPrefabFilled(Object o, FieldInfo f) { lock (prefabFilled) prefabFilled.GetOrCreateValue(o).Add(f); }
		static bool PrefabFilled(Object o, FieldInfo f) { lock (prefabFilled) return prefabFilled.TryGetValue(o, out HashSet<FieldInfo> set) && set.Contains(f); }

		// The field types the engine serializes; a field of another type keeps the clone's own initial value.
		static bool Serializable(Type t)
		{
			// An array or List whose element type is itself an array or List passes this check,
			// unlike Unity, which does not serialize such nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal)) return !t.IsInterface;
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (depth > 8) return v;
			if (v is Array a)
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return c;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
				return l;
			}
			// A struct falls through to the plain return below, so Object references held inside a
			// serializable struct still point at the original hierarchy, unlike Unity, which
			// remaps them to the copies as it does for fields of serializable classes.
			if (!type.IsValueType && (type.Attributes & TypeAttributes.Serializable) != 0 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object c = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in AllFields(type)) if (!f.IsInitOnly) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
				return c;
			}
			return v;
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
		}
	}
}
