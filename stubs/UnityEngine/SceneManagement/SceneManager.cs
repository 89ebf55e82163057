// Stand-in for the Unity engine: UnityEngine.SceneManagement (scene loads are answered by the host through EngineLoop.SceneLoader).
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public partial struct Scene
	{
		internal string sceneName;
		public string name { get { return this.sceneName; } }
		public string path { get { return this.sceneName == null ? "" : "Assets/Scenes/" + this.sceneName + ".unity"; } }
		public int buildIndex { get { return this.sceneName == null ? -1 : EngineLoop.BuildScenes.IndexOf(this.sceneName); } }
		public bool isLoaded { get { return this.sceneName != null && (EngineLoop.LoadedScenes.Contains(this.sceneName) || EngineLoop.ActiveScene == this.sceneName); } }
		public bool IsValid() { return this.sceneName != null; }
		public int rootCount { get { return this.GetRootGameObjects().Length; } }
		public GameObject[] GetRootGameObjects()
		{
			string n = this.sceneName;
			return EngineLoop.Roots().FindAll(g => g.sceneName == n).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.sceneName == b.sceneName; }
		public static bool operator !=(Scene a, Scene b) { return a.sceneName != b.sceneName; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return this.sceneName == null ? 0 : this.sceneName.GetHashCode(); }
	}

	public static partial class SceneManager
	{
		public static int sceneCount { get { return Math.Max(1, EngineLoop.LoadedScenes.Count); } }
		public static int sceneCountInBuildSettings { get { return EngineLoop.BuildScenes.Count; } }
		public static Scene GetActiveScene() { return new Scene { sceneName = EngineLoop.ActiveScene }; }
		public static Scene GetSceneByName(string name) { return EngineLoop.LoadedScenes.Contains(name) || EngineLoop.ActiveScene == name ? new Scene { sceneName = name } : default(Scene); }
		public static Scene GetSceneAt(int index) { List<string> l = EngineLoop.LoadedScenes; return index >= 0 && index < l.Count ? new Scene { sceneName = l[index] } : GetActiveScene(); }
		/// <summary>
		/// An index outside the build list gives a scene named by the number itself, so IsValid()
		/// is true, unlike Unity, where GetSceneByBuildIndex then gives an invalid scene.
		/// </summary>
		public static Scene GetSceneByBuildIndex(int index) { return new Scene { sceneName = NameOf(index) }; }
		static string NameOf(int buildIndex) { return buildIndex >= 0 && buildIndex < EngineLoop.BuildScenes.Count ? EngineLoop.BuildScenes[buildIndex] : buildIndex.ToString(); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.RequestScene(sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineLoop.RequestScene(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineLoop.RequestScene(sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }
		[Obsolete] public static bool UnloadScene(string sceneName) { EngineLoop.UnloadScene(sceneName); return true; }
		/// <summary>
		/// The operation returned here is already complete when the call returns, unlike Unity,
		/// where unloading runs over later frames.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName) { EngineLoop.UnloadScene(sceneName); AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
		public static bool SetActiveScene(Scene scene) { if (!scene.IsValid()) return false; EngineLoop.ActiveScene = scene.name; return true; }
	}
}
