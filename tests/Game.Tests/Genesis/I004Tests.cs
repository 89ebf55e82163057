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
	/// The first I0 game, I004 (SK), entered from the lobby against the stand-in game server: the
	/// lobby connection hands out the Genesis token, then the M4 service logs in, inits and spins.
	/// </summary>
	[Collection("Engine")]
	public class I004Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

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

		/// <summary>Enters the machine from the lobby as the game does: room, token, M4 login and init.</summary>
		SKSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<SKSlotMachine>(this.server, 4, out account);
		}

		[Fact]
		public void I004OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			SKSlotMachine machine = this.OpenMachine(out account);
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
			Account account;
			SKSlotMachine machine = this.OpenMachine(out account);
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
				Assert.Equal(answer.CurrentBalance, account.Balance);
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
