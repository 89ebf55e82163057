using System;
using System.Diagnostics;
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
	/// <summary>I012 (RDW), a 5 by 4 line game, entered from the lobby against the stand-in game server.</summary>
	[Collection("Engine")]
	public class I012Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I012Tests()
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

		RDWSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<RDWSlotMachine>(this.server, 12, out account);
		}

		[Fact]
		public void I012OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			RDWSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(50, machine.BetLineCount);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance - answer.SpinResult.TotalBonusWins));

			for (int reel = 0; reel < 5; reel++)
				for (int row = 0; row < 4; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin - answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void FreeSpinsShowEachWildsMultiplierAndPayTheirDoubledScatters()
		{
			// A seed whose first draw shows three scatters and whose free spins show a WILD and do not retrigger.
			M4GameDefinition game = M4Games.All["REINDEER_WILDS_M4"];
			int seed = Enumerable.Range(1, 100000).First(s =>
			{
				System.Random draws = new System.Random(s);
				if (game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins)
					return false;
				bool wild = false;
				for (int i = 0; i < game.FreeSpinsAwarded; i++)
				{
					Reel[] reels = game.DrawReels(draws);
					wild |= game.DrawWildMultipliers(reels, draws).Length > 0;
					if (game.CountScatters(reels) >= game.ScattersForFreeSpins)
						return false;
				}
				return wild;
			});
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			Account account;
			RDWSlotMachine machine = this.OpenMachine(out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			Transform badges = null;
			bool intro = false, tapped = false, summary = false;
			System.Collections.Generic.HashSet<string> shown = new System.Collections.Generic.HashSet<string>();
			Assert.True(RunUntil(() =>
			{
				badges = badges ?? GameObject.Find("ReelPlayer/AnimationSet/ReelAnimation_MultiplierNumber").transform;
				foreach (Transform badge in badges)
					if (badge.gameObject.activeSelf)
						shown.Add(badge.Find("spNum").GetComponent<SpriteRenderer>().sprite.name);
				// Once the intro has closed, the player taps spin to start the free spins.
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 60));

			RDWFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<RDWFreeSpinProperties>();
			Assert.Equal(game.FreeSpinsAwarded, free.SpinSummaries.Length);
			Assert.Equal(free.SpinSummaries.SelectMany(s => s.WildMultiplers).Select(m => "x" + m).Distinct().OrderBy(n => n), shown.OrderBy(n => n));
			// Each free spin's win holds its scatter prize times its multiplier, which the client applies to the scatter wins.
			foreach (RDWSpinSummary spin in free.SpinSummaries)
				Assert.Equal(spin.TotalWonThisRound, spin.LineWins.Sum(w => w.Prize) + spin.Multiplier * spin.ScatterWins.Sum(w => w.Prize));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
