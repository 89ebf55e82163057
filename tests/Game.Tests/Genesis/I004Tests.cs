using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using StandIn;
using StandIn.M4;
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
	public class I004Tests : IDisposable
	{
		readonly GameServer server = new GameServer();
		readonly string accessToken = MyInfo.Instance.AccessToken;
		readonly Dictionary<string, string> config = Singleton<ConfigInfo>.Instance.ConfigDatas;

		public I004Tests()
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
		public void I004OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			SKSlotMachine machine = this.OpenMachine();
			Account account;
			lock (this.server.Sync)
				account = this.server.AccountFor("genesis-i004");
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(25, machine.BetLineCount);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			// The shown balance pays the bet at once; the answer settles it.
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance - answer.SpinResult.TotalBonusWins));

			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin - answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void ARaisedBetSpinThatAwardsFreeSpinsPlaysThemAndPaysTheirWins()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["SAVANAH_KING_96_M4"];
			int seed = Enumerable.Range(1, 100000).First(s =>
			{
				System.Random draws = new System.Random(s);
				return game.CountScatters(game.DrawReels(draws)) >= game.ScattersForFreeSpins
					&& Enumerable.Range(0, game.FreeSpinsAwarded).All(i =>
					{
						Reel[] reels = game.DrawReels(draws);
						game.DrawWildMultipliers(reels, draws);
						return game.CountScatters(reels) < game.ScattersForFreeSpins;
					});
			});
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			SKSlotMachine machine = this.OpenMachine();
			long bet = machine.TotalBetMoney;
			machine.OnClickBetMoneyPlus();
			Assert.Equal(2 * bet, machine.TotalBetMoney);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 60));

			Assert.True(intro);
			Assert.Equal(game.FreeSpinsAwarded, answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<SKFreeSpinProperties>().SpinSummaries.Length);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, this.server.AccountFor("genesis-i004").Balance);
		}

		[Fact]
		public void AFailedCallNobodyAwaitsShowsTheSystemDialog()
		{
			// The machine's scene without a lobby session: no token, so nothing logs in.
			EngineLoop.SceneLoader = name => UnityEngine.Object.Instantiate(Resources.Load("Scenes/" + name, typeof(GameObject)));
			EngineLoop.LoadScene("MACHINE-I004");
			EngineLoop.Run(2);
			GameObject dialog = GameObject.Find("SystemMessage").transform.Find("Dialog").gameObject;
			Assert.False(dialog.activeSelf);

			// The M4 service refuses a balance call from a caller that never logged in.
			JsonRestClient client = EvsaVoClient.Instance.GetComponent<JsonRestClient>();
			client.DoPost("{}", EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL + "/m4/gameservice/balance");

			Assert.True(RunUntil(() => dialog.activeSelf));
			Assert.EndsWith(" -11", dialog.GetComponentInChildren<UILabel>().text);
		}
	}
}
