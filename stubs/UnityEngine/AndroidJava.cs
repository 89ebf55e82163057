// Stand-in for the engine's Android bridge: AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJavaException,
// and the delivery of the Java side's UnityPlayer.UnitySendMessage. There is no Java VM here. A Java class name is routed
// to a plain C# class marked [JavaClass("the.java.Name")] (in stubs/AndroidNative, stubs/SelleDorNative, ...): its
// constructors answer `new AndroidJavaObject(name, args)`, its instance members Call/Get/Set, its static members
// CallStatic/GetStatic/SetStatic, matched by name and argument types like JNI would. Stand-ins answer the game the way the
// device does: through UnitySendMessage (a GameObject found by name gets SendMessage on the main thread, at the next
// frame) or through an AndroidJavaProxy the game handed over (invoked by method name, also on the main thread).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>Names the Java class that a stand-in class plays.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute(string name) { this.Name = name; }
		public string Name { get; }
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	/// <summary>Java class name → stand-in type, and the main-thread queue of messages from the Java side.</summary>
	public static class AndroidJavaRegistry
	{
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>(StringComparer.Ordinal);
		static bool scanned;
		static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
		static Dispatcher dispatcher;

		/// <summary>Routes a Java class name to a stand-in type (replacing any earlier one).</summary>
		public static void Register(string javaClassName, Type standIn)
		{
			lock (classes)
			{
				ScanLocked();
				classes[javaClassName] = standIn;
			}
		}

		public static Type Resolve(string javaClassName)
		{
			lock (classes)
			{
				ScanLocked();
				Type t;
				if (javaClassName != null && classes.TryGetValue(javaClassName.Replace('/', '.'), out t))
					return t;
			}
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + javaClassName);
		}

		static void ScanLocked()
		{
			if (scanned) return;
			scanned = true;
			foreach (Type t in typeof(AndroidJavaRegistry).Assembly.GetTypes())
				foreach (JavaClassAttribute a in t.GetCustomAttributes<JavaClassAttribute>(false))
					classes[a.Name] = t;
		}

		/// <summary>Java class name of a stand-in object (its first [JavaClass], else its C# name).</summary>
		public static string JavaNameOf(Type t)
		{
			JavaClassAttribute a = t.GetCustomAttribute<JavaClassAttribute>(false);
			return a != null ? a.Name : t.FullName;
		}

		/// <summary>
		/// UnityPlayer.UnitySendMessage: queues SendMessage(methodName, message) to the GameObject named objectName, run on
		/// the main thread at the next frame. Callable from any thread. A missing object is logged, as the engine does.
		/// </summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			RunOnMainThread(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null)
				{
					Debug.LogWarning("SendMessage: object " + objectName + " not found!");
					return;
				}
				go.SendMessage(methodName, message ?? string.Empty, SendMessageOptions.DontRequireReceiver);
			});
		}

		/// <summary>Runs an action on the main thread at the next frame (the Java side's callbacks into C# proxies).</summary>
		public static void RunOnMainThread(Action action)
		{
			mainThreadQueue.Enqueue(action);
		}

		/// <summary>Number of Java-side messages waiting for the next frame.</summary>
		public static int Pending { get { return mainThreadQueue.Count; } }

		static readonly object dispatcherGate = new object();

		/// <summary>Run by the dispatcher each frame: delivers what was queued before this frame.</summary>
		internal static void Drain()
		{
			int n = mainThreadQueue.Count;
			Action a;
			while (n-- > 0 && mainThreadQueue.TryDequeue(out a))
			{
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		/// <summary>
		/// Creates the hidden GameObject whose Update drains the queue. Game objects are made on the main thread only, so
		/// this is done from the calls the game makes on it (Call/CallStatic/new), not from a Java-side thread.
		/// </summary>
		internal static void EnsureDispatcherOnMainThread()
		{
			lock (dispatcherGate)
			{
				if (dispatcher) return;
				// A new world (the old dispatcher was destroyed with it): messages meant for the old one are dropped.
				Action stale;
				while (mainThreadQueue.TryDequeue(out stale)) { }
				GameObject go = new GameObject("AndroidJavaRegistry.UnitySendMessage");
				Object.DontDestroyOnLoad(go);
				dispatcher = go.AddComponent<Dispatcher>();
			}
		}

		sealed class Dispatcher : MonoBehaviour
		{
			void Update() { Drain(); }
		}
	}

	/// <summary>A Java object: an instance of a stand-in class (or, for AndroidJavaClass, the class itself).</summary>
	public class AndroidJavaObject : IDisposable
	{
		internal readonly Type javaType;
		internal readonly object instance;
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			AndroidJavaRegistry.EnsureDispatcherOnMainThread();
			this.className = className;
			this.javaType = AndroidJavaRegistry.Resolve(className);
			this.instance = JavaCall.Construct(this.javaType, args ?? new object[0]);
		}

		internal AndroidJavaObject(string className, Type javaType, object instance)
		{
			this.className = className;
			this.javaType = javaType;
			this.instance = instance;
		}

		/// <summary>Wraps an object of a stand-in class, as JNI hands a jobject back to C#.</summary>
		public static AndroidJavaObject Wrap(object javaObject)
		{
			if (javaObject == null) return null;
			AndroidJavaObject ajo = javaObject as AndroidJavaObject;
			if (ajo != null) return ajo;
			return new AndroidJavaObject(AndroidJavaRegistry.JavaNameOf(javaObject.GetType()), javaObject.GetType(), javaObject);
		}

		/// <summary>The stand-in object behind this reference (null for a class).</summary>
		public object Target { get { return this.instance; } }

		public string ClassName { get { return this.className; } }

		public void Call(string methodName, params object[] args) { this.Invoke(methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { return JavaCall.Convert<T>(this.Invoke(methodName, args, false)); }
		public void CallStatic(string methodName, params object[] args) { this.Invoke(methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { return JavaCall.Convert<T>(this.Invoke(methodName, args, true)); }

		public T Get<T>(string fieldName) { return JavaCall.Convert<T>(JavaCall.GetField(this.javaType, this.instance, fieldName, false)); }
		public void Set<T>(string fieldName, T val) { JavaCall.SetField(this.javaType, this.instance, fieldName, val, false); }
		public T GetStatic<T>(string fieldName) { return JavaCall.Convert<T>(JavaCall.GetField(this.javaType, null, fieldName, true)); }
		public void SetStatic<T>(string fieldName, T val) { JavaCall.SetField(this.javaType, null, fieldName, val, true); }

		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }

		object Invoke(string methodName, object[] args, bool isStatic)
		{
			AndroidJavaRegistry.EnsureDispatcherOnMainThread();
			if (!isStatic && this.instance == null)
				throw new AndroidJavaException("java.lang.NullPointerException: " + this.className + "." + methodName + " on a class");
			return JavaCall.Invoke(this.javaType, isStatic ? null : this.instance, methodName, args ?? new object[0], isStatic);
		}

		public void Dispose() { this.Dispose(true); GC.SuppressFinalize(this); }
		protected virtual void Dispose(bool disposing) { }

		public override string ToString() { return this.instance != null ? this.instance.ToString() : this.className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, Resolve(className), null) { }

		static Type Resolve(string className)
		{
			AndroidJavaRegistry.EnsureDispatcherOnMainThread();
			return AndroidJavaRegistry.Resolve(className);
		}
	}

	/// <summary>A C# object implementing a Java interface; the Java side calls its methods by name.</summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterfaceName;

		public AndroidJavaProxy(string javaInterface) { this.javaInterfaceName = javaInterface; }
		public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterfaceName = javaInterface.ClassName; }

		/// <summary>Called by the Java side: runs the C# method of that name (any access) whose parameters fit the arguments.</summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			object[] wrapped = (args ?? new object[0]).Select(a => JavaCall.ToCSharp(a)).ToArray();
			MethodInfo m = JavaCall.FindMethod(this.GetType(), methodName, wrapped, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				throw new AndroidJavaException("No such proxy method: " + this.GetType().Name + "." + methodName);
			object r = JavaCall.Run(m, this, JavaCall.Fit(m, wrapped));
			return r == null ? null : AndroidJavaObject.Wrap(r);
		}

		public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs) { return this.Invoke(methodName, (object[])javaArgs); }

		public virtual bool equals(AndroidJavaObject obj) { return obj != null && ReferenceEquals(obj.Target, this); }
		public virtual int hashCode() { return this.GetHashCode(); }
		public virtual string toString() { return this.ToString() + " <" + this.javaInterfaceName + ">"; }
	}

	/// <summary>The reflection work behind a JNI call.</summary>
	static class JavaCall
	{
		internal static object Construct(Type t, object[] args)
		{
			object[] a = args.Select(ToJava).ToArray();
			foreach (ConstructorInfo c in t.GetConstructors())
			{
				if (Fits(c.GetParameters(), a))
				{
					try { return c.Invoke(Fit(c.GetParameters(), a)); }
					catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				}
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + t.Name + " fits " + args.Length + " argument(s)");
		}

		internal static object Invoke(Type t, object target, string name, object[] args, bool isStatic)
		{
			object[] a = args.Select(ToJava).ToArray();
			MethodInfo m = FindMethod(t, name, a, BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance));
			if (m == null)
				throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method " + name + " of " + t.Name + " fits " + args.Length + " argument(s)");
			return Run(m, target, Fit(m, a));
		}

		internal static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static MethodInfo FindMethod(Type t, string name, object[] args, BindingFlags flags)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
				if (m.Name == name && Fits(m.GetParameters(), args))
					return m;
			return null;
		}

		static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
				if (!FitsOne(ps[i].ParameterType, args[i])) return false;
			return true;
		}

		static bool FitsOne(Type p, object arg)
		{
			if (arg == null) return !p.IsValueType;
			if (p.IsInstanceOfType(arg)) return true;
			return Widens(arg.GetType(), p);
		}

		// Java's widening primitive conversions (int to long, float to double...).
		static readonly Type[] order = { typeof(sbyte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double) };
		static bool Widens(Type from, Type to)
		{
			int f = Array.IndexOf(order, from == typeof(byte) ? typeof(sbyte) : from), o = Array.IndexOf(order, to);
			if (from == typeof(char)) f = 1;
			return f >= 0 && o >= 0 && f < o;
		}

		internal static object[] Fit(MethodBase m, object[] args) { return Fit(m.GetParameters(), args); }
		static object[] Fit(ParameterInfo[] ps, object[] args)
		{
			object[] r = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				r[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : System.Convert.ChangeType(args[i], ps[i].ParameterType);
			return r;
		}

		/// <summary>C# argument to Java: a Java object reference becomes the stand-in object it points at.</summary>
		static object ToJava(object arg)
		{
			AndroidJavaObject ajo = arg as AndroidJavaObject;
			if (ajo != null) return ajo.instance ?? (object)ajo.javaType;
			return arg;
		}

		/// <summary>Java value to a proxy's C# parameter: stand-in objects arrive as AndroidJavaObject.</summary>
		internal static object ToCSharp(object arg)
		{
			if (arg == null || arg is string || arg is AndroidJavaObject || arg is AndroidJavaProxy || arg.GetType().IsPrimitive || arg is Array)
				return arg;
			return AndroidJavaObject.Wrap(arg);
		}

		internal static T Convert<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
				return (T)(object)AndroidJavaObject.Wrap(value);
			if (value is T) return (T)value;
			if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
			return (T)System.Convert.ChangeType(value, typeof(T));
		}

		internal static object GetField(Type t, object target, string name, bool isStatic)
		{
			BindingFlags f = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			PropertyInfo p = t.GetProperty(name, f);
			if (p != null) return p.GetValue(target);
			FieldInfo fi = t.GetField(name, f);
			if (fi != null) return fi.GetValue(target);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
		}

		internal static void SetField(Type t, object target, string name, object value, bool isStatic)
		{
			BindingFlags f = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			value = ToJava(value);
			PropertyInfo p = t.GetProperty(name, f);
			if (p != null) { p.SetValue(target, value); return; }
			FieldInfo fi = t.GetField(name, f);
			if (fi != null) { fi.SetValue(target, value); return; }
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
		}
	}
}
