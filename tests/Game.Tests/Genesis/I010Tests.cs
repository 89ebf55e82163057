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
	/// <summary>I010 (GOG), a 4 by 4 line game whose free spins turn the grid, entered from the lobby against the stand-in.</summary>
	[Collection("Engine")]
	public class I010Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I010Tests()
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

		GOGSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<GOGSlotMachine>(this.server, 10, out account);
		}

		[Fact]
		public void I010OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			GOGSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(10, machine.BetLineCount);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance - answer.SpinResult.TotalBonusWins));

			for (int reel = 0; reel < 4; reel++)
				for (int row = 0; row < 4; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin - answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
			[Fact]
		public void FreeSpinsTurnTheGridAQuarterFourTimesAndPayEachTurnsLines()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["GIZA_M4_V1"];
			int seed = Enumerable.Range(1, 100000).First(s =>
			{
				System.Random draws = new System.Random(s);
				return game.CountScatters(game.DrawReels(draws)) >= game.ScattersForFreeSpins
					&& Enumerable.Range(0, game.FreeSpinsAwarded).All(i => game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins);
			});
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			Account account;
			GOGSlotMachine machine = this.OpenMachine(out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			Animator frame = GameObject.Find("Background/ReelBG").GetComponent<Animator>();
			System.Collections.Generic.List<string> states = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<long> shown = new System.Collections.Generic.List<long>();
			bool intro = false, tapped = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				if (machine.IsFreeSpin && (shown.Count == 0 || shown[shown.Count - 1] != MyInfo.Instance.Balance))
					shown.Add(MyInfo.Instance.Balance);
				string state = new[] { "Door_Opening", "Door_Closing", "Rotate_Background_1", "Rotate_Background_2", "Rotate_Background_3", "Rotate_Background_4" }
					.FirstOrDefault(n => frame.GetCurrentAnimatorStateInfo(0).IsName(n));
				if (state != null && (states.Count == 0 || states[states.Count - 1] != state))
					states.Add(state);
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 60));

			// The doors open for the bonus, each free spin turns the grid a quarter four times (back to upright), and the
			// doors close after it.
			GOGFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<GOGFreeSpinProperties>();
			Assert.Equal(game.FreeSpinsAwarded, free.BonusSpins.Length);
			string[] turns = { "Rotate_Background_1", "Rotate_Background_2", "Rotate_Background_3", "Rotate_Background_4" };
			Assert.Equal(new[] { "Door_Opening" }.Concat(Enumerable.Repeat(turns, free.BonusSpins.Length).SelectMany(t => t)).Concat(new[] { "Door_Closing" }), states.SkipWhile(n => n != "Door_Opening"));
			// The balance shown grows turn by turn: each turn's lines, and the spin's scatter prize, as the turn is shown.
			long paid = answer.CurrentBalance - answer.SpinResult.TotalBonusWins;
			System.Collections.Generic.List<long> expected = new System.Collections.Generic.List<long> { paid };
			foreach (GOGSpinSummary spin in free.BonusSpins)
			{
				PaylineData[][] lines = { spin.FirstPayline, spin.FirstRotationPayline, spin.SecondRotationPayline, spin.ThirdRotationPayline };
				for (int turn = 0; turn < 4; turn++)
					expected.Add(paid + lines.Take(turn + 1).Sum(l => l.Sum(w => w.Prize)) + spin.ScatterWins.Sum(w => w.Prize));
				paid += spin.TotalRoundWin;
			}
			Assert.Equal(expected.Where((b, i) => i == 0 || b != expected[i - 1]), shown);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
