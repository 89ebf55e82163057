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
	/// I005 (LPL) entered from the lobby against the stand-in game server: a plain spin, and its scatter feature (a
	/// respin, then free spins with locking wilds) played to the end.
	/// </summary>
	[Collection("Engine")]
	public class I005Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I005Tests()
		{
			this.server.Start(0, 0);
			Game.Tests.Shell.StartupTests.UseGame();
			Game.Tests.Shell.StartupTests.ResetWorld();
		}

		public void Dispose()
		{
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			EngineLoop.SceneLoader = null;
			Game.Tests.Shell.StartupTests.ResetWorld();
			this.server.Stop();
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
			LPLGame game = (LPLGame)M4Games.All["LEPR_LEGENDS_V1"];
			SpinRequest request = new SpinRequest { Bet = 1, Lines = 25 };
			int seed = Enumerable.Range(1, 100000).First(s => condition(game.Play(request, 25, new System.Random(s))));
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			return game.Play(request, 25, new System.Random(seed));
		}

		LPLSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<LPLSlotMachine>(this.server, 5, out account);
		}

		[Fact]
		public void I005OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			this.SeedFirstSpin(spin => spin["bonus"] == null && (long)spin["total_win"] > 0);
			Account account;
			LPLSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(25, machine.BetLineCount);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance));

			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void TwoScattersRespinTheOtherReelsAndAThirdPlaysTheFreeSpinsToTheEnd()
		{
			// A first spin whose two scatters respin into a third, with a wild that locks in its free spins and no retrigger.
			JObject spin = this.SeedFirstSpin(s => s["bonus"] != null && s["bonus"]["bonus_data"].Count() == 1
				&& s.SelectToken("bonus.bonus_data[0].properties.reels_to_respin") != null
				&& s.SelectToken("bonus.bonus_data[0].properties.spin_summaries") != null
				&& s.SelectTokens("bonus.bonus_data[0].properties.spin_summaries[*].new_wilds[*].symbols[*].symbol").Any(w => (string)w == "WILD")
				&& !s.SelectTokens("bonus.bonus_data[0].properties.spin_summaries[*].retrigger_won").Any(r => (bool)r));
			Reel[] respun = spin.SelectToken("bonus.bonus_data[0].properties.respun_reels").ToObject<Reel[]>(M4GameService.Serializer());
			Account account;
			LPLSlotMachine machine = this.OpenMachine(out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool summary = false;
			string[,] shown = null;
			Assert.True(RunUntil(() =>
			{
				// The free spins' intro opens on the respun reels.
				if (shown == null && dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					shown = new string[5, 3];
					for (int reel = 0; reel < 5; reel++)
						for (int row = 0; row < 3; row++)
							shown[reel, row] = machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName;
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 90));

			Assert.NotNull(shown);
			for (int reel = 0; reel < 5; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(respun[reel].Symbols[row].Symbol, shown[reel, row]);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
