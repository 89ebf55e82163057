/*
 * Runs the SDK sample under PlayerHost and reads what the sample logged from Footer's static
 * queue. Each test first resets the engine, the log queue and its size counter. It then registers
 * both assemblies so PlayerHost can find the driver and Footer by name.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

// Start class for the scene "SdkSampleDriver": loads the SDK sample's Footer (the log) and Android scenes, then taps
// the Android form's buttons (each sends its handler with the argument it holds).
public class SdkSampleDriver : MonoBehaviour
{
	int frame;

	void Update()
	{
		// Frames count from 1. The idle frames give the loaded scenes a frame before the taps, and
		// give the answers frames to arrive before the quit on frame 12.
		switch (++this.frame)
		{
			case 1: SceneManager.LoadScene("Footer", LoadSceneMode.Additive); break;
			case 2: SceneManager.LoadScene("Android", LoadSceneMode.Additive); break;
			case 4:
				PlayerHost.Deliver("Android/Canvas/Init");
				PlayerHost.Deliver("Android/Canvas/AutoLogin");
				PlayerHost.Deliver("Android/Canvas/Purchase");
				break;
			case 12: Application.Quit(); break;
		}
	}
}

[Collection("Engine")]
public class SampleScriptTests
{
	// The sample's scenes ship under Resources; a build outside the repo finds them through the source path.
	static void UseRepoResources([CallerFilePath] string here = "")
	{
		// CallerFilePath fills here with this file's path at compile time. Three levels up from
		// tests/Game.Tests/Sdk is the repository root, so the variable points at its Resources
		// folder.
		if (!File.Exists(Path.Combine(Resources.RootPath, "Scenes", "Footer.prefab")))
			System.Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "Resources")));
	}

	[Fact]
	public void SampleButtonsTappedUnderThePlayerLogTheirResults()
	{
		UseRepoResources();
		EngineLoop.Reset();
		Footer.logQueue.Clear();
		Footer.curLogTextSize = 0;
		// The Contains checks keep repeated test runs from adding an assembly twice.
		if (!PlayerHost.SearchAssemblies.Contains(typeof(SdkSampleDriver).Assembly)) PlayerHost.SearchAssemblies.Add(typeof(SdkSampleDriver).Assembly);
		if (!PlayerHost.SearchAssemblies.Contains(typeof(Footer).Assembly)) PlayerHost.SearchAssemblies.Add(typeof(Footer).Assembly);

		int code = PlayerHost.Run("SdkSampleDriver", 100, 0.1f, false);

		// PlayerHost.Run returns the exit code, which must be 0 after the driver quits.
		Assert.Equal(0, code);
		string[] log = Footer.logQueue.ToArray();
		// The sample writes each handler's answer with an "AutoLogin succ: " or "Purchase fail: "
		// prefix.
		Assert.Contains(log, l => l.StartsWith("AutoLogin succ: ") && l.Contains("member_id"));
		Assert.Contains(log, l => l.StartsWith("Purchase fail: ") && l.Contains("MARKET_FAIL"));
	}

	[Fact]
	public void LogMessageLongerThanTheLimitIsKeptAlone()
	{
		UseRepoResources();
		EngineLoop.Reset();
		Footer.logQueue.Clear();
		Footer.curLogTextSize = 0;
		if (!PlayerHost.SearchAssemblies.Contains(typeof(SdkSampleDriver).Assembly)) PlayerHost.SearchAssemblies.Add(typeof(SdkSampleDriver).Assembly);
		if (!PlayerHost.SearchAssemblies.Contains(typeof(Footer).Assembly)) PlayerHost.SearchAssemblies.Add(typeof(Footer).Assembly);
		Assert.Equal(0, PlayerHost.Run("SdkSampleDriver", 100, 0.1f, false));

		// The queue holds sample lines before this message, which is one character over
		// limitLogTextSize. The assertion expects every earlier line to be dropped and this one
		// kept on its own.
		string longMessage = new string('x', Footer.limitLogTextSize + 1);
		SelleDor.Unity.PPUtils.Log(longMessage);

		Assert.Equal(new[] { longMessage }, Footer.logQueue.ToArray());
	}
}
