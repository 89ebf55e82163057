using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using StandIn;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// The first I0 game, I004 (SK), opened from its scene against the stand-in game server: the
	/// lobby connection hands out the Genesis token, then the M4 service logs in, inits and spins.
	/// </summary>
	[Collection("Engine")]
	public class I004TmpBonus : IDisposable
	{
		readonly GameServer server = new GameServer();
		readonly string accessToken = MyInfo.Instance.AccessToken;
		readonly Dictionary<string, string> config = Singleton<ConfigInfo>.Instance.ConfigDatas;

		public I004TmpBonus()
		{
			this.server.Start(0, 0);
			Game.Tests.Shell.StartupTests.UseGame();
			Game.Tests.Shell.StartupTests.ResetWorld();
			EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL = "http://" + GameServer.Host + ":" + this.server.HttpPort;
		}

		public void Dispose()
		{
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			EngineLoop.SceneLoader = null;
			Game.Tests.Shell.StartupTests.ResetWorld();
			MyInfo.Instance.AccessToken = this.accessToken;
			Singleton<ConfigInfo>.Instance.ConfigDatas = this.config;
			this.server.Stop();
		}

		/// <summary>Frames on the simulated clock, with a little real time for the loopback answers.</summary>
		static bool RunUntil(Func<bool> condition, double seconds = 20)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds)
					return false;
				EngineLoop.RunFrame();
				Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>Logs in to the lobby as the game does, then loads the machine's scene.</summary>
		SKSlotMachine OpenMachine()
		{
			Singleton<ConfigInfo>.Instance.ConfigDatas = new Dictionary<string, string> { { "url.contents_server", "http://" + GameServer.Host + ":" + this.server.HttpPort + "/contents" } };
			MyInfo.Instance.AccessToken = "genesis-i004";
			EngineLoop.SceneLoader = name => { if (name.StartsWith("MACHINE-")) UnityEngine.Object.Instantiate(Resources.Load("Scenes/" + name, typeof(GameObject))); };
			EVDALIX.ELTATEC.KLPDispatcher dispatcher = EVDALIX.ELTATEC.KLPDispatcher.Instance;
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			Assert.True(Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Connect(GameServer.Host, this.server.KlpPort));
			Assert.True(RunUntil(() => Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Connected));
			Singleton<EVDALIX.ELTATEC.Login>.Instance.Request(false);
			Account account;
			lock (this.server.Sync)
				account = this.server.AccountFor("genesis-i004");
			Assert.True(RunUntil(() => { lock (this.server.Sync) return account.Session != null; }));
			// Lets the login answers arrive before the machine's scene replaces this one.
			RunUntil(() => false, 0.5);

			EngineLoop.LoadScene("MACHINE-I004");
			SKSlotMachine machine = UnityEngine.Object.FindObjectOfType<SKSlotMachine>();
			// Init builds the reels while they are hidden; the machine shows them once it has started.
			Assert.True(RunUntil(() => machine.ReelPlayer.Reels.Initialized && machine.ReelPlayer.gameObject.activeInHierarchy));
			return machine;
		}

		[Fact]
		public void TmpBonus()
		{
			SKSlotMachine machine = this.OpenMachine();
			Account account;
			lock (this.server.Sync)
				account = this.server.AccountFor("genesis-i004");
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			var stateProp = typeof(SlotMachine).GetProperty("M_State", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			for (int i = 0; i < 400; i++)
			{
				answer = null;
				machine.OnClickSpin();
				bool ok = RunUntil(() => answer != null && stateProp.GetValue(machine).ToString() != "eSpin" && stateProp.GetValue(machine).ToString() != "eSpinRequest" && stateProp.GetValue(machine).ToString() != "eSlam", 10);
				if (answer != null && answer.SpinResult.Bonus != null)
				{
					System.Console.WriteLine("TMP bonus at " + i + " state " + stateProp.GetValue(machine) + " ok " + ok);
					bool done = RunUntil(() => { string st = stateProp.GetValue(machine).ToString(); if (st == "eFreeSpinIdle" || st == "eFreeSpinWinPresentation") machine.OnClickSpin(); return st == "eBet"; }, 60);
					System.Console.WriteLine("TMP done " + done + " state " + stateProp.GetValue(machine) + " bal " + MyInfo.Instance.Balance + " server " + account.Balance);
					return;
				}
				RunUntil(() => stateProp.GetValue(machine).ToString() == "eBet", 10);
			}
			System.Console.WriteLine("TMP no bonus");
		}
	}
}
