using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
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
	/// I009 (FG) entered from the lobby against the stand-in game server: a paid spin, and free spins whose drawn
	/// fruit splits on the reels.
	/// </summary>
	[Collection("Engine")]
	public class I009Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I009Tests()
		{
			this.server.Start(0, 0);
			Game.Tests.Shell.StartupTests.UseGame();
			Game.Tests.Shell.StartupTests.ResetWorld();
		}

		public void Dispose()
		{
			Game.Tests.Shell.StartupTests.Leave(this.server);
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

		[Fact]
		public void I009OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			FGSlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<FGSlotMachine>(this.server, 9, out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance - answer.SpinResult.TotalBonusWins));

			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 4; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin - answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void FreeSpinsSplitTheirFruitOnTheReelsAndPayTheSplitLines()
		{
			// A seed whose first draw shows three scatters, whose free spins do not retrigger and whose first one splits
			// a fruit on a paying line (and few lines to show, so it plays quickly).
			FGGame game = (FGGame)M4Games.All["FRUITY_GROOVES_M4_V1"];
			int seed = Enumerable.Range(1, 100000).First(s =>
			{
				System.Random draws = new System.Random(s);
				if (game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins)
					return false;
				bool splitWin = false;
				int shown = 0;
				for (int i = 0; i < game.FreeSpinsAwarded; i++)
				{
					Reel[] reels = game.DrawReels(draws);
					PaylineData[] wins = game.LineWins(reels, 1, 50).ToArray();
					game.ScatterWin(reels, 50);
					FGBonusProperties split = game.Split(reels, wins, draws);
					splitWin |= i == 0 && split.SplitPaylines.Any(w => w.LineNumber == 0);
					shown += wins.Length;
					if (game.CountScatters(reels) >= game.ScattersForFreeSpins)
						return false;
				}
				return splitWin && shown <= 6;
			});
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			Account account;
			FGSlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<FGSlotMachine>(this.server, 9, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			GameObject split = GameObject.Find("ReelPlayer").transform.Find("ReelAnimations").gameObject;
			bool intro = false, splitShown = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				splitShown |= split.GetComponentsInChildren<GAF.Core.GAFMovieClip>().Length > 0;
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 60));

			Assert.True(intro);
			Assert.True(splitShown);
			FGFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FGFreeSpinProperties>();
			free.InitProperties();
			Assert.Equal(game.FreeSpinsAwarded, free.SpinSummaries.Length);
			Assert.True(free.SpinSummaries[0].SplittingTriggered);
			// The split hid the symbols under its animations; the reels show them again.
			Assert.All(machine.ReelPlayer.Reels.Reels.SelectMany(r => r.Symbols), s => Assert.True(s.gameObject.activeSelf));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
