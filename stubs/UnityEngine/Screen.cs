// Stand-in for the Unity engine: Screen (a fixed-size desktop window) and Input (state the host or a test sets; no device).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
	public sealed partial class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public partial struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public sealed partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool fullScreen { get; set; }
		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
		public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
		/// <summary>
		/// The refresh rate here is always 60, and SetResolution below drops its preferred rate,
		/// unlike Unity, which reports the display's rate.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public partial class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>(), upFrame = new Dictionary<KeyCode, int>();
		internal static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static string inputString { get; set; } = "";
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;
		/// <summary>
		/// Always false here, even when HostInput.Touches has filled touchList, unlike Unity, which
		/// reports whether the device supports touch.
		/// </summary>
		public static bool touchSupported { get { return false; } }
		public static bool mousePresent { get { return true; } }
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
		public static bool backButtonLeavesApp { get; set; }
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static string compositionString { get { return ""; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { foreach (int f in downFrame.Values) if (f == Time.frameCount) return true; return false; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return downFrame.TryGetValue(key, out int f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return upFrame.TryGetValue(key, out int f) && f == Time.frameCount; }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// The axis and button reads below ignore their name and always give 0 or false, unlike
		/// Unity, which reads the Input Manager and throws an ArgumentException for a name that is
		/// not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		/// <summary>
		/// Only the held set is cleared here; downFrame and upFrame stay, so GetKeyDown or GetKeyUp
		/// can still be true later this frame, unlike Unity, which resets all input.
		/// </summary>
		public static void ResetInputAxes() { held.Clear(); }
		static KeyCode Parse(string name)
		{
			switch (name) { case "escape": return KeyCode.Escape; case "return": case "enter": return KeyCode.Return; case "space": return KeyCode.Space; case "backspace": return KeyCode.Backspace; case "tab": return KeyCode.Tab; }
			// An unknown name gives KeyCode.None, so the GetKey calls just return false, unlike
			// Unity, which throws an ArgumentException for an unknown key name.
			return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		}
	}
	public enum IMECompositionMode { Auto = 0, On = 1, Off = 2 }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36,
		Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64, LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
	}
}

namespace UnityEngine.Hosting
{
	/// <summary>The host's (or a test's) side of input: keys, touches and button clicks.</summary>
	public static class HostInput
	{
		/// <summary>Presses or releases a key (or Mouse0..6); GetKeyDown/GetKeyUp answer during the next frame.</summary>
		public static void Key(KeyCode key, bool down)
		{
			if (down) { if (Input.held.Add(key)) Input.downFrame[key] = Time.frameCount + 1; }
			else if (Input.held.Remove(key)) Input.upFrame[key] = Time.frameCount + 1;
		}
		/// <summary>
		/// Presses the left mouse button at a screen point in the next frame, moves it by drag in the frame after (when
		/// there is one), and releases it after the seconds held (at the soonest in the frame after the last), then runs release.
		/// </summary>
		public static void Press(Vector3 at, float seconds, Vector3 drag, Action release)
		{
			int frames = Mathf.Max(drag == Vector3.zero ? 1 : 2, Mathf.CeilToInt(seconds / EngineLoop.FrameDelta));
			Input.mousePosition = at;
			Key(KeyCode.Mouse0, true);
			if (drag != Vector3.zero) After(1, () => Input.mousePosition = at + drag);
			After(frames, () => { Key(KeyCode.Mouse0, false); release(); });
		}
		/// <summary>Clicks the IMGUI button of that text: GUI.Button with it returns true once, in the next frame's OnGUI.</summary>
		public static void GuiButton(string text) { GUI.clicked = text; GUI.clickFrame = Time.frameCount + 1; }
		static readonly List<KeyValuePair<int, Action>> due = new List<KeyValuePair<int, Action>>();
		// Runs the action at the end of the n-th coming frame, so that the frame after it sees its change.
		static void After(int n, Action action) { due.Add(new KeyValuePair<int, Action>(Time.frameCount + n, action)); }
		// A new world starts with no key, touch, pending press or IMGUI click of the last one.
		internal static void Reset() { Input.held.Clear(); Input.downFrame.Clear(); Input.upFrame.Clear(); Input.touchList.Clear(); due.Clear(); GUI.clicked = null; }
		internal static void EndOfFrame()
		{
			foreach (KeyValuePair<int, Action> d in due.FindAll(d => d.Key <= Time.frameCount)) { due.Remove(d); d.Value(); }
		}
		/// <summary>Sets the touches of the coming frames.</summary>
		public static void Touches(params Touch[] touches) { Input.touchList.Clear(); Input.touchList.AddRange(touches); }
		/// <summary>Clicks a uGUI button as the pointer would (only when it is interactable and active).</summary>
		public static void Click(UI.Button button) { if (button != null && button.IsInteractable()) button.onClick.Invoke(); }
	}
}
