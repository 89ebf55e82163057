// Stand-in for the Unity engine: UnityEngine.Application for a desktop player (paths, platform, quit, log events).
using System;
using System.IO;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		/// <summary>
		/// Both events fire here on the calling thread. In Unity, logMessageReceived is raised only
		/// on the main thread, while logMessageReceivedThreaded is raised on whichever thread
		/// logged.
		/// </summary>
		internal static void RaiseLog(string text, string stack, LogType type)
		{
			logMessageReceived?.Invoke(text, stack, type);
			logMessageReceivedThreaded?.Invoke(text, stack, type);
		}

		// The folder for saved data: $GAME_DATA_PATH, else a folder under the system temp folder.
		public static string persistentDataPath
		{
			get
			{
				string p = System.Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isConsolePlatform { get { return false; } }
		public static bool isFocused { get { return true; } }
		public static bool runInBackground { get; set; } = true;
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : (OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer); }
		}
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// In this stub this is a settable fixed value. Unity's systemLanguage is read-only and
		/// comes from the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static string version { get; set; } = "1.0.0";
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static string identifier { get; set; } = "com.game.desktop";
		public static string bundleIdentifier { get { return identifier; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "";
		public static string absoluteURL { get { return ""; } }
		public static string installerName { get { return ""; } }
		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return false; } }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
		public static bool isLoadingLevel { get { return EngineLoop.SceneLoadPending; } }

		public static void Quit() { Debug.Log("Application.Quit"); EngineLoop.QuitRequested = true; }
		public static void Quit(int exitCode) { EngineLoop.ExitCode = exitCode; Quit(); }
		/// <summary>
		/// In this stub this only logs the address. Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
		/// <summary>
		/// This stub always returns true. Unity returns false for a level it cannot load.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
	}
}
