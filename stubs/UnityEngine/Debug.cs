// Stand-in for the Unity engine: UnityEngine.Debug (log to standard output) and its logger.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public interface ILogHandler
	{
		void LogFormat(LogType logType, Object context, string format, params object[] args);
		void LogException(Exception exception, Object context);
	}
	public interface ILogger : ILogHandler
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		void Log(object message);
		void Log(LogType logType, object message);
	}

	public partial class Logger : ILogger
	{
		public Logger(ILogHandler logHandler) { this.logHandler = logHandler; }
		public ILogHandler logHandler { get; set; }
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;
		public bool IsLogTypeAllowed(LogType t) { return this.logEnabled && (t == LogType.Exception || t <= this.filterLogType); }
		public void Log(object message) { this.Log(LogType.Log, message); }
		public void Log(LogType logType, object message) { if (this.IsLogTypeAllowed(logType)) this.logHandler.LogFormat(logType, null, "{0}", Debug.Text(message)); }
		public void Log(string tag, object message) { this.Log(LogType.Log, tag + ": " + Debug.Text(message)); }
		public void LogWarning(string tag, object message) { this.Log(LogType.Warning, tag + ": " + Debug.Text(message)); }
		public void LogError(string tag, object message) { this.Log(LogType.Error, tag + ": " + Debug.Text(message)); }
		public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (this.IsLogTypeAllowed(logType)) this.logHandler.LogFormat(logType, context, format, args); }
		public void LogFormat(LogType logType, string format, params object[] args) { this.LogFormat(logType, null, format, args); }
		public void LogException(Exception exception, Object context) { if (this.logEnabled) this.logHandler.LogException(exception, context); }
		public void LogException(Exception exception) { this.LogException(exception, null); }
	}

	sealed class ConsoleLogHandler : ILogHandler
	{
		public void LogFormat(LogType logType, Object context, string format, params object[] args)
		{
			Debug.Write(logType, args == null || args.Length == 0 ? format : string.Format(format, args));
		}
		public void LogException(Exception exception, Object context) { Debug.Write(LogType.Exception, exception.ToString()); }
	}

	public partial class Debug
	{
		static readonly object gate = new object();
		public static ILogger unityLogger { get; } = new Logger(new ConsoleLogHandler());
		public static ILogger logger { get { return unityLogger; } }
		/// <summary>
		/// This stub always returns true. Unity returns true only in the editor or a development
		/// build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }

		internal static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		internal static void Write(LogType type, string text)
		{
			string prefix = type == LogType.Log ? "" : "[" + type + "] ";
			lock (gate) Console.Out.WriteLine(prefix + text);
			Application.RaiseLog(text, type == LogType.Log ? "" : Environment.StackTrace, type);
		}

		public static void Log(object message) { unityLogger.Log(LogType.Log, message); }
		/// <summary>
		/// This and every other context overload drop the context here. Unity passes it to the log
		/// handler along with the message.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { unityLogger.Log(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { unityLogger.Log(LogType.Error, message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogFormat(string format, params object[] args) { unityLogger.LogFormat(LogType.Log, null, format, args); }
		public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
		public static void LogWarningFormat(string format, params object[] args) { unityLogger.LogFormat(LogType.Warning, null, format, args); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarningFormat(format, args); }
		public static void LogErrorFormat(string format, params object[] args) { unityLogger.LogFormat(LogType.Error, null, format, args); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
		public static void LogException(Exception exception) { unityLogger.LogException(exception, null); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogAssertion(object message) { unityLogger.Log(LogType.Assert, message); }
		[Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition) { if (!condition) unityLogger.Log(LogType.Assert, "Assertion failed"); }
		[Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition, object message) { if (!condition) unityLogger.Log(LogType.Assert, message); }
		[Conditional("UNITY_ASSERTIONS")] public static void Assert(bool condition, string message) { if (!condition) unityLogger.Log(LogType.Assert, message); }
		/// <summary>
		/// Break does nothing in this stub. Unity pauses the editor.
		/// </summary>
		public static void Break() { }
		/// <summary>
		/// All DrawLine and DrawRay overloads do nothing here. Unity draws the lines in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}
}
