using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Newtonsoft.Json.Linq;
using StandIn;
using StandIn.M4;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I013 (SPW) entered from the lobby against the stand-in game server: a plain spin, and a spin whose three wilds
	/// play the free spins, their wilds expanding, to the end.
	/// </summary>
	[Collection("Engine")]
	public class I013Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I013Tests()
		{
			this.server.Start(0, 0);
			Game.Tests.Shell.StartupTests.UseGame();
			Game.Tests.Shell.StartupTests.ResetWorld();
		}

		public void Dispose()
		{
			Game.Tests.Shell.StartupTests.Leave(this.server);
		}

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

		/// <summary>Seeds the M4 service with the first seed whose first spin (at the opening bet) the condition accepts.</summary>
		JObject SeedFirstSpin(Func<JObject, bool> condition)
		{
			M4GameDefinition game = M4Games.All["SW_M4_V1"];
			SpinRequest request = new SpinRequest { Bet = 1, Lines = 25 };
			int seed = Enumerable.Range(1, 100000).First(s => condition(game.Play(request, 25, new System.Random(s))));
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			return game.Play(request, 25, new System.Random(seed));
		}

		[Fact]
		public void I013OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			this.SeedFirstSpin(spin => spin["bonus"] == null && (long)spin["total_win"] > 0);
			Account account;
			SPWSlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<SPWSlotMachine>(this.server, 13, out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance));

			for (int reel = 0; reel < 5; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void ThreeWildsPlayTheFreeSpinsWithExpandingWildsToTheEnd()
		{
			// A first spin whose wilds give expanding free spins, some of which show a wild.
			JObject spin = this.SeedFirstSpin(s => s.SelectTokens("reels[*].symbols[*].symbol").Any(w => (string)w == SPWGame.Expanding)
				&& s.SelectTokens("bonus.bonus_data[0].properties.spin_result[*].expanding_wilds[*]").Any());
			int expanding = spin.SelectTokens("bonus.bonus_data[0].properties.spin_result[*].expanding_wilds").Count(w => w.Any());
			Account account;
			SPWSlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<SPWSlotMachine>(this.server, 13, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			int stops = 0, slides = 0;
			machine.ReelPlayer.Reels.SpinComplete += (sender, e) => stops++;
			((SPWSlotMachineReelPlayer)machine.ReelPlayer).OnReelSlideComplete += (sender, e) => slides++;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, tapped = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				// Once the intro has closed, the player taps spin to start the free spins.
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 120));

			Assert.Equal(1 + (int)spin.SelectToken("bonus.bonus_data[0].properties.total_bonus_spins"), stops);
			Assert.Equal(expanding, slides);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
