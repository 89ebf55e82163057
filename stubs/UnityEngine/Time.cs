// Stand-in for the Unity engine: UnityEngine.Time on the simulated clock advanced by EngineLoop.RunFrame.
namespace UnityEngine
{
	public partial class Time
	{
		internal static float timeValue, unscaledTimeValue, deltaValue = 0f, unscaledDeltaValue, fixedTimeValue, smoothDelta;
		internal static int frameCountValue;
		static float scale = 1f;

		public static float time { get { return timeValue; } }
		public static float timeSinceLevelLoad { get { return timeValue - Hosting.EngineLoop.levelLoadTime; } }
		public static float deltaTime { get { return deltaValue; } }
		public static float unscaledTime { get { return unscaledTimeValue; } }
		public static float unscaledDeltaTime { get { return unscaledDeltaValue; } }
		public static float smoothDeltaTime { get { return smoothDelta; } }
		/// <summary>
		/// This follows the simulated unscaled clock, not wall time, unlike Unity, which measures
		/// real elapsed time.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTimeValue; } }
		public static float fixedTime { get { return fixedTimeValue; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get { return frameCountValue; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static int captureFramerate { get; set; }
	}
}
