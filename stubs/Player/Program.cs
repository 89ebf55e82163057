// The host's part of the engine: a console player that runs the game's scenes on the engine stand-in.
// Usage: Player [scene, default Startup] [--frames N] [--delta seconds] [--fast] [--from-start]
// --from-start plays Startup to the lobby (signed in, the game server's session open), then loads the scene.
// Input: a line "<object path> [message]" on standard input sends that message (default OnClick, a tap) to that object on the next frame
// (a tap on a collider: when the mouse pressed on it is released)
// (see Deliver for the mouse gestures and IMGUI buttons).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Hosting;

namespace Player
{
	public static class PlayerHost
	{
		/// <summary>Scene name → start class full name, for scenes whose start class has another name.</summary>
		public static readonly Dictionary<string, string> SceneMap = new Dictionary<string, string>
		{
			{ "Lobby", "EVDALIX.UI.Lobby.Lobby" },
		};

		/// <summary>Where start classes are looked up (the Game assembly; tests may add theirs).</summary>
		public static readonly List<Assembly> SearchAssemblies = new List<Assembly>();

		static bool failed;

		/// <summary>The lines typed on standard input, delivered one frame each.</summary>
		static readonly ConcurrentQueue<string> input = new ConcurrentQueue<string>();

		public static int Main(string[] args)
		{
			string scene = "Startup";
			int frames = -1;
			float delta = 1f / 30f;
			bool pace = true, fromStart = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i]);
				else if (args[i] == "--delta" && i + 1 < args.Length) delta = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
				else if (args[i] == "--fast") pace = false;
				else if (args[i] == "--from-start") fromStart = true;
				else if (!args[i].StartsWith("--")) scene = args[i];
				else { Console.Error.WriteLine("usage: Player [scene] [--frames N] [--delta seconds] [--fast] [--from-start]"); return 64; }
			}
			try { SearchAssemblies.Add(Assembly.Load("Game")); }
			catch (Exception e) { Console.Error.WriteLine("The Game assembly could not be loaded: " + e.Message); }
			new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) input.Enqueue(line.Trim()); }) { IsBackground = true }.Start();
			return Run(scene, frames, delta, pace, fromStart);
		}

		/// <summary>Starts the scene (from start: Startup, and the scene once the lobby is reached) and runs frames until Application.Quit or the frame limit (negative: none). Returns the exit code.</summary>
		public static int Run(string scene, int frames, float delta, bool pace, bool fromStart = false)
		{
			failed = false;
			EngineLoop.FrameDelta = delta;
			EngineLoop.QuitRequested = false;
			EngineLoop.SceneLoader = StartScene;
			string after = fromStart ? scene : null;
			EngineLoop.LoadScene(fromStart ? "Startup" : scene);
			Stopwatch clock = Stopwatch.StartNew();
			for (int n = 0; !failed && !EngineLoop.QuitRequested && (frames < 0 || n < frames); n++)
			{
				if (input.TryDequeue(out string line) && line.Length > 0)
					Deliver(line);
				if (after != null && EngineLoop.ActiveScene == "Lobby")
				{
					EngineLoop.LoadScene(after);
					after = null;
				}
				EngineLoop.RunFrame();
				if (pace)
				{
					int wait = (int)((n + 1) * delta * 1000f - clock.ElapsedMilliseconds);
					if (wait > 0) Thread.Sleep(wait);
				}
			}
			EngineLoop.Shutdown();
			EngineLoop.SceneLoader = null;
			return failed ? 2 : EngineLoop.ExitCode;
		}

		/// <summary>
		/// The engine's input: "<object path> [message]" sends the message (default OnClick, a tap) to the active object at
		/// that path, unless it is a disabled button; a tap also clicks its uGUI button and, on an object with a collider,
		/// presses the mouse for a frame at its screen point through the main camera and sends both on its release. "<object path> hold <seconds>" and
		/// "<object path> drag <dx> <dy>" (pixels) press the mouse there that long, or drag it by that much, sending no
		/// message. "GUI <text>" clicks the IMGUI button of that text.
		/// </summary>
		public static void Deliver(string line)
		{
			if (line.StartsWith("GUI ", StringComparison.Ordinal)) { HostInput.GuiButton(line.Substring(4)); return; }
			string message = "OnClick";
			float seconds = 0f, dx = 0f, dy = 0f;
			string[] words = line.Split(' ');
			int gesture = words.Length > 2 && words[^2] == "hold" && Number(words[^1], out seconds) ? 2
				: words.Length > 3 && words[^3] == "drag" && Number(words[^2], out dx) && Number(words[^1], out dy) ? 3 : 0;
			if (gesture > 0)
			{
				line = string.Join(" ", words, 0, words.Length - gesture);
				message = null;
			}
			GameObject target = Find(line);
			int space = line.LastIndexOf(' ');
			if (target == null && space > 0 && message != null)
			{
				target = Find(line.Substring(0, space));
				message = line.Substring(space + 1);
			}
			Collider collider = target == null ? null : target.GetComponent<Collider>();
			UIImageButton image = target == null ? null : target.GetComponent<UIImageButton>();
			UIButton button = target == null ? null : target.GetComponent<UIButton>();
			if (target == null)
				Console.WriteLine("[Player] no active object at '" + line + "'");
			else if ((collider != null && !collider.enabled) || (image != null && !image.isEnabled) || (button != null && !button.isEnabled))
				Console.WriteLine("[Player] '" + line + "' is disabled");
			else
			{
				Action send = () => { if (message != null) target.SendMessage(message, SendMessageOptions.DontRequireReceiver); if (message == "OnClick") HostInput.Click(target.GetComponent<UnityEngine.UI.Button>()); };
				if (collider != null && (message == null || message == "OnClick") && Camera.main != null) HostInput.Press(Camera.main.WorldToScreenPoint(collider.bounds.center), seconds, new Vector3(dx, dy, 0f), send);
				else send();
			}
		}

		static bool Number(string s, out float value) { return float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value); }

		/// <summary>
		/// The active object at a path, where "name[n]" is the n-th (from 1) active child of that name, e.g. the QA panel's
		/// copied cells, all "Symbol(Clone)": "MACHINE-I004/QA/Panel/Symbol(Clone)[2]".
		/// </summary>
		static GameObject Find(string path)
		{
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(path, @"^(.+)/([^/]+)\[(\d+)\](/.*)?$");
			if (!m.Success) return GameObject.Find(path);
			GameObject parent = Find(m.Groups[1].Value);
			Transform found = parent == null ? null : parent.transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.name == m.Groups[2].Value).ElementAtOrDefault(int.Parse(m.Groups[3].Value) - 1);
			if (found != null) found = found.Find(m.Groups[4].Value);
			return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
		}

		// Answers a scene load: the scene's plain form from Resources/Scenes/<name>, else its start class on a new object.
		static void StartScene(string scene)
		{
			string missing = MissingRootClass(scene);
			if (missing != null)
			{
				Console.Error.WriteLine("start class '" + missing + "' is not in the build yet");
				failed = true;
				EngineLoop.QuitRequested = true;
				return;
			}
			GameObject form = Resources.Load("Scenes/" + scene, typeof(GameObject)) as GameObject;
			if (form != null)
			{
				GameObject go = (GameObject)UnityEngine.Object.Instantiate(form);
				go.name = form.name;
				return;
			}
			Type start = FindStartClass(scene);
			if (start == null)
			{
				Console.Error.WriteLine("start class '" + (SceneMap.TryGetValue(scene, out string mapped) ? mapped : scene) + "' is not in the build yet");
				failed = true;
				EngineLoop.QuitRequested = true;
				return;
			}
			new GameObject(start.Name).AddComponent(start);
		}

		// A component class of the scene form's root object (Resources/Scenes/<scene>.prefab) that no loaded assembly has.
		static string MissingRootClass(string scene)
		{
			string file = System.IO.Path.Combine(Resources.RootPath, "Scenes", scene + ".prefab");
			if (!System.IO.File.Exists(file)) return null;
			Newtonsoft.Json.Linq.JArray comps = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(file))["components"] as Newtonsoft.Json.Linq.JArray;
			if (comps == null) return null;
			List<Type> all = SearchAssemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct().SelectMany(Types).ToList();
			foreach (Newtonsoft.Json.Linq.JToken c in comps)
			{
				string name = c.Type == Newtonsoft.Json.Linq.JTokenType.String ? (string)c : (string)c["type"];
				if (name != null && !all.Exists(t => t.FullName == name || t.Name == name)) return name;
			}
			return null;
		}

		/// <summary>The start class of a scene: by the scene map, by type name, or (MACHINE-X000) the machine class whose AddComponentMenu names that game.</summary>
		public static Type FindStartClass(string scene)
		{
			List<Type> types = SearchAssemblies.SelectMany(Types).Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition).ToList();
			if (SceneMap.TryGetValue(scene, out string full)) return types.FirstOrDefault(t => t.FullName == full);
			Type byName = types.FirstOrDefault(t => t.Name == scene) ?? types.FirstOrDefault(t => t.FullName == scene);
			if (byName != null) return byName;
			int dash = scene.LastIndexOf('-');
			if (dash < 0) return null;
			string game = scene.Substring(dash + 1);
			List<Type> named = types.Where(t => MenuParts(t).Contains(game)).ToList();
			return named.FirstOrDefault(t => MenuParts(t).Last().EndsWith("Machine", StringComparison.Ordinal)) ?? named.FirstOrDefault();
		}

		static string[] MenuParts(Type t)
		{
			AddComponentMenu m = t.GetCustomAttribute<AddComponentMenu>(false);
			return m == null || m.componentMenu == null ? new string[0] : m.componentMenu.Split('/');
		}

		static IEnumerable<Type> Types(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
	}
}
