// Stand-in for the Unity engine's player loop: the frame driver (life cycle, coroutines, Invoke, destroy,
// scene loads) on a simulated clock. The host (stubs/Player) and the tests run frames with EngineLoop.RunFrame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting
{
	public static partial class EngineLoop
	{
		#region State
		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Object> assets = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> invokers = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static readonly List<string> loadedScenes = new List<string>();
		static readonly Queue<(string name, LoadSceneMode mode, AsyncOperation op)> pendingLoads = new Queue<(string, LoadSceneMode, AsyncOperation)>();
		internal static float levelLoadTime;

		/// <summary>Simulated seconds per frame (unscaled); Time.deltaTime is this times Time.timeScale.</summary>
		public static float FrameDelta = 1f / 30f;
		/// <summary>Set by Application.Quit; the host stops running frames.</summary>
		public static bool QuitRequested;
		public static int ExitCode;
		/// <summary>The host's answer to a scene load: creates the start class of the named scene.</summary>
		public static Action<string> SceneLoader;
		/// <summary>Scene names by build index (for SceneManager.LoadScene(int)); the host may fill it.</summary>
		public static readonly List<string> BuildScenes = new List<string>();
		public static string ActiveScene = "";
		public static bool SceneLoadPending { get { return pendingLoads.Count > 0; } }
		#endregion

		#region Frame driver
		/// <summary>Runs one frame: time, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, destroys, scene load, the host's input for the next frame.</summary>
		public static void RunFrame()
		{
			Time.frameCountValue++;
			Time.unscaledDeltaValue = FrameDelta;
			Time.deltaValue = FrameDelta * Time.timeScale;
			// In this stub smoothDeltaTime always equals the frame's deltaTime, while Unity
			// smooths it over recent frames.
			Time.smoothDelta = Time.deltaValue;
			Time.unscaledTimeValue += FrameDelta;
			Time.timeValue += Time.deltaValue;

			RunStarts();
			if (Time.fixedDeltaTime > 0f)
			{
				// The number of fixed steps in one frame has no cap here, while Unity limits how
				// far fixed time catches up in one frame by Time.maximumDeltaTime.
				while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-6f)
				{
					Time.fixedTimeValue += Time.fixedDeltaTime;
					foreach (MonoBehaviour b in Running()) Call(b, "FixedUpdate");
					ResumeCoroutines(c => c.Waiting is WaitForFixedUpdate);
				}
			}
			foreach (MonoBehaviour b in Running()) Call(b, "Update");
			RunInvokes();
			ResumeCoroutines(ReadyInUpdate);
			foreach (MonoBehaviour b in Running()) Call(b, "LateUpdate");
			// OnGUI runs once per frame here; Unity calls it at least for a layout and a repaint
			// event each frame, and again for each input event.
			foreach (MonoBehaviour b in Running()) Call(b, "OnGUI");
			ResumeCoroutines(c => c.Waiting is WaitForEndOfFrame);
			RunDestroyQueue();
			for (int n = pendingLoads.Count; n > 0; n--) DoSceneLoad();
			HostInput.EndOfFrame();
		}

		public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) RunFrame(); }

		/// <summary>Runs frames until the condition holds (checked before each frame) or maxFrames ran; true if it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				RunFrame();
			}
			return condition();
		}

		/// <summary>Runs frames for the given simulated seconds.</summary>
		public static void RunSeconds(float seconds) { float end = Time.unscaledTimeValue + seconds; while (Time.unscaledTimeValue < end - 1e-6f) RunFrame(); }

		/// <summary>Sends OnApplicationPause to every running behaviour.</summary>
		public static void ApplicationPause(bool paused) { foreach (MonoBehaviour b in Behaviours(true)) Call(b, "OnApplicationPause", paused); }
		public static void ApplicationFocus(bool focus) { foreach (MonoBehaviour b in Behaviours(true)) Call(b, "OnApplicationFocus", focus); }

		/// <summary>Quits like the engine: OnApplicationQuit to all, then every object is destroyed.</summary>
		public static void Shutdown()
		{
			foreach (MonoBehaviour b in Behaviours(true)) Call(b, "OnApplicationQuit");
			foreach (GameObject go in Roots()) DestroyNow(go);
		}

		/// <summary>Destroys everything and sets the clock to zero (for tests).</summary>
		public static void Reset()
		{
			// An OnDisable or OnDestroy may make a new object (a singleton's getter); it goes with the rest.
			for (int round = 0; round < 10 && Roots().Count > 0; round++)
				foreach (GameObject go in Roots()) DestroyNow(go);
			gameObjects.Clear(); assets.Clear(); coroutines.Clear(); invokers.Clear(); destroyQueue.Clear(); loadedScenes.Clear();
			pendingLoads.Clear(); QuitRequested = false; ExitCode = 0; ActiveScene = "";
			Time.frameCountValue = 0; Time.timeValue = Time.unscaledTimeValue = Time.fixedTimeValue = Time.deltaValue = Time.unscaledDeltaValue = 0f;
			Time.timeScale = 1f; levelLoadTime = 0f;
			HostInput.Reset();
		}
		#endregion

		#region Object registry
		static string loadingScene;
		internal static void Register(GameObject go) { if (!gameObjects.Contains(go)) { gameObjects.Add(go); go.sceneName = loadingScene ?? ActiveScene; } }
		internal static void RegisterAsset(Object o) { assets.Add(o); }
		internal static List<GameObject> AllGameObjects() { return gameObjects.FindAll(g => !g.destroyed); }
		internal static List<GameObject> Roots() { return gameObjects.FindAll(g => !g.destroyed && g.transform.parent == null); }
		internal static int RootIndex(Transform t) { return Roots().FindIndex(g => ReferenceEquals(g.transform, t)); }
		internal static List<string> LoadedScenes { get { return loadedScenes; } }

		static IEnumerable<MonoBehaviour> Behaviours(bool activeOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && (!activeOnly || go.activeInHierarchy))
					foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour m && !m.destroyed) list.Add(m);
			return list;
		}
		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (MonoBehaviour b in Behaviours(true).ToList())
				if (!b.destroyed && b.started && b.enabledCalled) yield return b;
		}

		internal static List<Object> FindObjects(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object))
				list.AddRange(gameObjects.FindAll(g => !g.destroyed && (includeInactive || g.activeInHierarchy)));
			if (type != typeof(GameObject))
				foreach (GameObject go in gameObjects)
					if (!go.destroyed && (includeInactive || go.activeInHierarchy))
						foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Object a in assets) if (!a.destroyed && type.IsInstanceOfType(a)) list.Add(a);
			return list;
		}

		// A type by full name, else by simple name (UnityEngine.Object types); assemblies that loaded ones reference are
		// loaded when the name is not found at first.
		internal static Type FindType(string name)
		{
			Type t = FindLoadedType(name);
			if (t != null || name == null) return t;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (AssemblyName r in asm.GetReferencedAssemblies())
					if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => AssemblyName.ReferenceMatchesDefinition(r, a.GetName())))
						try { Assembly.Load(r); } catch (Exception) { }
			return FindLoadedType(name);
		}

		static Type FindLoadedType(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name, false);
				if (t != null) return t;
			}
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				foreach (Type t in types) if (t.Name == name && typeof(Object).IsAssignableFrom(t)) return t;
			}
			return null;
		}
		#endregion

		#region Components and active state
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null || go.destroyed) return null;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: not a component type: " + type); return null; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null && !req.IsAbstract) AddComponent(go, req);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(go.transformComponent)) return go.transformComponent;
				return ReplaceTransform(go, type);
			}
			if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null) return null;
			Component comp = (Component)Activator.CreateInstance(type, true);
			comp.AttachTo(go);
			go.components.Add(comp);
			if (comp is Behaviour b && go.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake");
				RefreshBehaviour(b);
			}
			return comp;
		}

		static Transform ReplaceTransform(GameObject go, Type type)
		{
			Transform old = go.transformComponent;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.AttachTo(go);
			t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
			t.parentTransform = old.parentTransform;
			if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = t;
			foreach (Transform c in old.children) { c.parentTransform = t; t.children.Add(c); }
			old.children.Clear();
			go.components[go.components.IndexOf(old)] = t;
			go.transformComponent = t;
			old.destroyed = true;
			return t;
		}

		// Brings the behaviours of go (and its children) in line with its active-in-hierarchy state. As in Unity, the whole
		// hierarchy is marked first, so an Awake or OnEnable finds the active children of its object.
		internal static void RefreshActive(GameObject go)
		{
			List<GameObject> changed = new List<GameObject>();
			MarkActive(go, changed);
			foreach (GameObject g in changed)
			{
				if (g.destroyed) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is Behaviour b) || b.destroyed) continue;
					if (!b.awoken && g.activeInHierarchyCache) { b.awoken = true; Call(b, "Awake"); }
					RefreshBehaviour(b);
				}
				if (!g.activeInHierarchyCache) StopCoroutines(g);
			}
		}

		static void MarkActive(GameObject go, List<GameObject> changed)
		{
			if (go.destroyed || go.isTemplate) return;
			Transform p = go.transform.parent;
			bool now = go.activeSelfFlag && (p == null || p.gameObject.activeInHierarchyCache);
			if (now == go.activeInHierarchyCache) return;
			go.activeInHierarchyCache = now;
			changed.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) MarkActive(child.gameObject, changed);
		}

		// Sends OnEnable/OnDisable when a behaviour's enabled-and-active state changed.
		internal static void RefreshBehaviour(Behaviour b)
		{
			if (b.destroyed || b.owner == null || b.owner.isTemplate || !b.awoken) return;
			bool should = b.enabledFlag && b.owner.activeInHierarchy;
			if (should && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); }
			else if (!should && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
		}

		internal static void SetTemplate(GameObject go, bool template)
		{
			go.isTemplate = template;
			if (template) gameObjects.Remove(go); else { Register(go); go.activeInHierarchyCache = false; }
			foreach (Transform c in go.transform.children) SetTemplate(c.gameObject, template);
		}

		static void RunStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				bool any = false;
				foreach (MonoBehaviour b in Behaviours(true))
				{
					if (b.destroyed || b.started || !b.enabledCalled) continue;
					b.started = true;
					any = true;
					object r = Call(b, "Start");
					if (r is IEnumerator e && !b.destroyed) StartCoroutine(b, e, "Start");
				}
				if (!any) break;
			}
		}
		#endregion

		#region Destroy
		internal static void QueueDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.timeValue + delay));
		}

		static void RunDestroyQueue()
		{
			for (int guard = 0; guard < 10 && destroyQueue.Count > 0; guard++)
			{
				List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(e => e.Value <= Time.timeValue + 1e-6f);
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(e => e.Value <= Time.timeValue + 1e-6f);
				foreach (KeyValuePair<Object, float> e in due) DestroyNow(e.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
				go.transform.SetParentQuiet(null);
				gameObjects.Remove(go);
				go.destroyed = true;
				go.transformComponent.destroyed = true;
				return;
			}
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (obj is Component comp) { DestroyComponent(comp); comp.owner?.components.Remove(comp); return; }
			if (obj is ScriptableObject so) { Call(so, "OnDisable"); Call(so, "OnDestroy"); }
			assets.Remove(obj);
			obj.OnDestroyedByEngine();
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
			}
			if (c is MonoBehaviour m) { StopCoroutines(m, x => true); m.invokes.Clear(); invokers.Remove(m); }
			c.destroyed = true;
		}
		#endregion

		#region Messages by name
		// Finds the named instance method (private ones and base classes' too). argCount: 0, 1, or -1 for either.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			MethodInfo[] all = Methods(type, name);
			MethodInfo none = Array.Find(all, m => m.GetParameters().Length == 0), one = Array.Find(all, m => m.GetParameters().Length == 1);
			return argCount == 0 ? none : (argCount == 1 ? one ?? none : none ?? one);
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			lock (methodCache)
			{
				if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
				}
				return methodCache[key] = list.ToArray();
			}
		}

		// Calls an engine message (Awake, Start, Update... without parameters; OnApplicationPause/Focus with a bool) if the
		// object declares it in that form; exceptions are logged like the engine does.
		internal static object Call(Object target, string name, object arg = null)
		{
			MethodInfo m = null;
			foreach (MethodInfo x in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = x.GetParameters();
				if (arg == null ? ps.Length == 0 : (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg))) { m = x; break; }
			}
			if (m == null) return null;
			return Invoke(target, m, arg);
		}

		static object Invoke(Object target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": " + e.Message); }
			return null;
		}

		// SendMessage: every MonoBehaviour of the object that has the method gets it; true if one had it.
		internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || go.destroyed) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), name, hasValue ? 1 : 0);
				if (m == null) continue;
				// A value the one-parameter form cannot take goes to the form without parameters, if there is one.
				if (hasValue && m.GetParameters().Length == 1 && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value) && (m = FindMethod(b.GetType(), name, 0)) == null) continue;
				any = true;
				object r = Invoke(b, m, value);
				if (r is IEnumerator e && !b.destroyed && go.activeInHierarchy) StartCoroutine(b, e, name);
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}
		#endregion

		#region Invoke
		internal sealed class InvokeEntry
		{
			public string MethodName;
			public float Time;
			public float Repeat;
		}

		internal static void AddInvoke(MonoBehaviour b, string name, float delay, float repeat)
		{
			if (b.destroyed) return;
			b.invokes.Add(new InvokeEntry { MethodName = name, Time = Time.timeValue + delay, Repeat = repeat });
			if (!invokers.Contains(b)) invokers.Add(b);
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour b in invokers.ToArray())
			{
				if (b.destroyed) { invokers.Remove(b); continue; }
				foreach (InvokeEntry e in b.invokes.ToArray())
				{
					if (e.Time > Time.timeValue + 1e-6f || !b.invokes.Contains(e)) continue;
					if (e.Repeat > 0f) e.Time += e.Repeat; else if (e.Repeat == 0f) e.Time = Time.timeValue; else b.invokes.Remove(e);
					MethodInfo m = FindMethod(b.GetType(), e.MethodName, 0);
					if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + e.MethodName + " couldn't be called."); b.invokes.Remove(e); continue; }
					Invoke(b, m, null);
					if (b.destroyed) break;
				}
				if (b.invokes.Count == 0) invokers.Remove(b);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
			if (owner.destroyed || owner.owner == null || !owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
			c.Stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.Done)
			{
				if (c.Owner.destroyed || c.Stack.Count == 0) { Finish(c); return; }
				IEnumerator top = c.Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (c.Done) return;
				if (!moved) { c.Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
				if (y is Coroutine other)
				{
					if (other.Done) continue;
					c.Waiting = other;
					other.Waiters.Add(c);
					return;
				}
				c.Waiting = y;
				c.WaitFrame = Time.frameCountValue;
				if (y is WaitForSeconds w) c.WaitUntilTime = Time.timeValue + w.Seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			if (c.Done) return;
			c.Done = true;
			coroutines.Remove(c);
			foreach (Coroutine w in c.Waiters.ToArray())
				if (!w.Done && ReferenceEquals(w.Waiting, c)) { w.Waiting = null; Step(w); }
		}

		static bool ReadyInUpdate(Coroutine c)
		{
			object y = c.Waiting;
			if (y is WaitForEndOfFrame || y is WaitForFixedUpdate || y is Coroutine) return false;
			if (y is AsyncOperation op) return op.isDone;
			PropertyInfo done = y?.GetType().GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
			if (done != null && done.PropertyType == typeof(bool)) return (bool)done.GetValue(y);   // WWW and other operations
			if (c.WaitFrame >= Time.frameCountValue) return false;
			if (y is WaitForSeconds) return Time.timeValue + 1e-5f >= c.WaitUntilTime;
			return true;
		}

		static void ResumeCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.Done) continue;
				if (c.Owner.destroyed) { Finish(c); continue; }
				if (ready(c)) Step(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.Owner, owner) && which(c)) Finish(c);
		}
		static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.Owner.owner, go)) Finish(c);
		}
		#endregion

		#region Scenes
		internal static AsyncOperation RequestScene(string name, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Enqueue((name, mode, op));
			return op;
		}

		/// <summary>Loads a scene now (the host's first scene): unloads the current one, then asks SceneLoader for the start class.</summary>
		public static void LoadScene(string name) { RequestScene(name, LoadSceneMode.Single); DoSceneLoad(); }

		static void DoSceneLoad()
		{
			(string name, LoadSceneMode pendingMode, AsyncOperation op) = pendingLoads.Dequeue();
			if (pendingMode == LoadSceneMode.Single)
			{
				foreach (GameObject go in Roots()) if (!go.dontDestroyOnLoad) DestroyNow(go);
				loadedScenes.Clear();
			}
			if (!loadedScenes.Contains(name)) loadedScenes.Add(name);
			if (pendingMode == LoadSceneMode.Single || ActiveScene == "") ActiveScene = name;
			levelLoadTime = Time.timeValue;
			Debug.Log("Loading scene '" + name + "'");
			loadingScene = name;
			try
			{
				// Unlike Unity, which builds the scene's saved objects, the stub only hands the
				// name to SceneLoader; with no loader set, the scene stays empty.
				if (SceneLoader != null) SceneLoader(name);
				else Debug.LogWarning("No host answers scene loads; scene '" + name + "' has no start class.");
			}
			finally { loadingScene = null; }
			// The operation completes at the end of the frame in which its load was requested,
			// once the loader returns; in Unity an asynchronous load is never done in the frame it
			// was started.
			op.Complete();
		}

		internal static void UnloadScene(string name)
		{
			foreach (GameObject go in Roots()) if (go.sceneName == name && !go.dontDestroyOnLoad) DestroyNow(go);
			loadedScenes.Remove(name);
		}
		#endregion
	}
}
