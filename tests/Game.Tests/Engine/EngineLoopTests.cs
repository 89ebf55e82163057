/*
 * Checks that the simulated engine loop drives behaviours the way Unity does. PlayerHost.Run
 * builds the scene from its start class and calls Awake, OnEnable and Start, then runs Update
 * frames on a fixed clock. A coroutine resumes after its WaitForSeconds, and OnDisable and
 * OnDestroy run once Application.Quit is called. Invoke and SendMessage reach private methods, and
 * Destroy takes effect only when the frame ends, taking children with it. Every test calls
 * EngineLoop.Reset first, and the static lists on EngineProbe must be cleared by hand because they
 * outlive each run.
 */
using System.Collections;
using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace EngineTests
{
	// The engine stand-in keeps one world: tests that run frames join this collection and run alone.
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }

	// Start class for the scene "EngineProbe": records the engine's calls on the simulated clock.
	public class EngineProbe : MonoBehaviour
	{
		public static readonly List<string> Calls = new List<string>();
		public static float ResumedAt = -1f;
		int updates;

		void Awake() { Calls.Add("Awake"); }
		void OnEnable() { Calls.Add("OnEnable"); }
		IEnumerator Start()
		{
			Calls.Add("Start");
			yield return new WaitForSeconds(0.5f);
			ResumedAt = Time.time;
		}
		void Update()
		{
			Calls.Add("Update");
			// Quitting on the 30th Update is what ends the run, so the test can count exactly 30
			// Updates and find the teardown calls last.
			if (++this.updates == 30) Application.Quit();
		}
		void OnDisable() { Calls.Add("OnDisable"); }
		void OnDestroy() { Calls.Add("OnDestroy"); }
	}

	public class Receiver : MonoBehaviour
	{
		public readonly List<string> Got = new List<string>();
		void Hidden() { this.Got.Add("Hidden@" + Time.frameCount); }
		void Secret(int n) { this.Got.Add("Secret" + n); }
	}

	[Collection("Engine")]
	public class EngineLoopTests
	{
		[Fact]
		public void PlayerRunsStartClassLifeCycleAndCoroutineOnSimulatedClock()
		{
			EngineLoop.Reset();
			EngineProbe.Calls.Clear();
			// SearchAssemblies is shared by every test, so the assembly is added only once, which
			// keeps duplicates out of the list.
			if (!PlayerHost.SearchAssemblies.Contains(typeof(EngineProbe).Assembly)) PlayerHost.SearchAssemblies.Add(typeof(EngineProbe).Assembly);

			// The exit code is 0 because the probe quits by itself well inside the 100 given, and
			// the 0.1f step is the t=0.1 the ResumedAt check relies on.
			int code = PlayerHost.Run("EngineProbe", 100, 0.1f, false);

			Assert.Equal(0, code);
			Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Update" }, EngineProbe.Calls.GetRange(0, 5));
			Assert.Equal(30, EngineProbe.Calls.FindAll(c => c == "Update").Count);
			Assert.Equal(new[] { "OnDisable", "OnDestroy" }, EngineProbe.Calls.GetRange(EngineProbe.Calls.Count - 2, 2));
			Assert.InRange(EngineProbe.ResumedAt, 0.6f - 0.001f, 0.6f + 0.001f);   // yielded at t=0.1, resumes on the first frame at t>=0.6
		}

		[Fact]
		public void InvokeAndSendMessageReachPrivateMethods()
		{
			EngineLoop.Reset();
			EngineLoop.FrameDelta = 0.1f;
			Receiver r = new GameObject("r").AddComponent<Receiver>();

			r.Invoke("Hidden", 0.25f);
			// SendMessage calls Secret at once, so "Secret7" is recorded before any frame runs.
			r.SendMessage("Secret", 7);
			EngineLoop.Run(5);

			// With FrameDelta 0.1, the invoke due at 0.25 s fires on the first frame whose time
			// reaches it, which is frame 3 at t=0.3.
			Assert.Equal(new[] { "Secret7", "Hidden@3" }, r.Got);
			// A one-off Invoke is no longer pending once it has fired.
			Assert.False(r.IsInvoking("Hidden"));
		}

		[Fact]
		public void DestroyedObjectIsNullAfterTheFrameEnds()
		{
			EngineLoop.Reset();
			GameObject parent = new GameObject("parent");
			Receiver child = new GameObject("child").AddComponent<Receiver>();
			child.transform.SetParent(parent.transform);

			Object.Destroy(parent);
			// Destroy is deferred, so both the parent and its child still compare as alive until
			// the frame ends.
			Assert.True(parent != null && child);
			EngineLoop.RunFrame();

			Assert.True(parent == null);
			// Destroying the parent destroys the child too, and Find no longer sees it.
			Assert.False(child);
			Assert.Null(GameObject.Find("child"));
		}
	}
}
