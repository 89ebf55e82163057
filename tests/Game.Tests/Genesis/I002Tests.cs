using System;
using System.Collections.Generic;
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
	/// <summary>
	/// I002 (LL) entered from the lobby against the stand-in game server: its spins, its free spins whose PIC symbols
	/// turn into PIC1, and its demo button's free spins.
	/// </summary>
	[Collection("Engine")]
	public class I002Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I002Tests()
		{
			this.server.Start(0, 0);
			Game.Tests.Shell.StartupTests.UseGame();
			Game.Tests.Shell.StartupTests.ResetWorld();
		}

		public void Dispose()
		{
			Game.Tests.Shell.StartupTests.Leave(this.server);
		}

		LLSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<LLSlotMachine>(this.server, 2, out account);
		}

		static string[][] Shown(LLSlotMachine machine)
		{
			return machine.ReelPlayer.Reels.Reels.Select(r => r.Symbols.Select(s => s.SymbolName).ToArray()).ToArray();
		}

		static string[][] Symbols(Reel[] reels)
		{
			return reels.Select(r => r.Symbols.Select(s => s.Symbol).ToArray()).ToArray();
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

		/// <summary>
		/// Runs the free spins from their intro to their summary closed, tapping spin once they wait for it; gives the
		/// reels as each spin left them (the last frame before the next spin started, and the end).
		/// </summary>
		static List<string[][]> PlayFreeSpinsToTheEnd(LLSlotMachine machine)
		{
			Transform dialog = GameObject.Find("DialogMessage").transform;
			List<string[][]> left = new List<string[][]>();
			string[][] last = null;
			UIImageButton spin = GameObject.Find("UI/imBtnSpin").GetComponent<UIImageButton>();
			bool spinning = false, intro = false, tapped = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				bool now = machine.ReelPlayer.Reels.IsSpinning();
				if (now && !spinning && last != null)
					left.Add(last);
				spinning = now;
				if (!now)
					last = Shown(machine);
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf && spin.isEnabled)
				{
					tapped = true;
					spin.SendMessage("OnClick");
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 60));
			Assert.True(intro);
			left.Add(last);
			return left;
		}

		[Fact]
		public void I002OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			LLSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(20, machine.BetLineCount);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance - answer.SpinResult.TotalBonusWins));

			Assert.Equal(Symbols(answer.SpinResult.Reels), Shown(machine));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin - answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void FreeSpinsTurnTheirPicSymbolsIntoPic1AndPayTheTurnedReels()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["WHITE_BUFFALO_M4_GAME1_V1"];
			int seed = Enumerable.Range(1, 100000).First(s =>
			{
				System.Random draws = new System.Random(s);
				if (game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins)
					return false;
				return Enumerable.Range(0, game.FreeSpinsAwarded).All(i => game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins);
			});
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			Account account;
			LLSlotMachine machine = this.OpenMachine(out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			List<string[][]> left = PlayFreeSpinsToTheEnd(machine);

			// Each free spin leaves its turned reels; the paid spin's reels come first.
			LLSpinSummary[] summaries = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<LLFreeSpinProperties>().SpinSummaries;
			Assert.Equal(game.FreeSpinsAwarded, summaries.Length);
			Assert.Equal(Symbols(answer.SpinResult.Reels), left[0]);
			Assert.Equal(summaries.Select(s => Symbols(s.TxReels)), left.Skip(1));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void TheDemoButtonSpinsItsSymbolsThenPlaysTheDemoControllersFreeSpins()
		{
			Account account;
			LLSlotMachine machine = this.OpenMachine(out account);
			LLDemoController demo = GameObject.Find("Demo").GetComponent<LLDemoController>();
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			GameObject.Find("Demo/FreeSpins").SendMessage("OnClick");
			List<string[][]> left = PlayFreeSpinsToTheEnd(machine);

			// The button's three scatters, then the controller's six free spins, each turning the cells its data turns.
			Assert.Equal(3, left[0].Sum(r => r.Count(s => s == "SCAT")));
			LLSpinSummary[] summaries = demo.GetFreeSpinData().SpinSummaries;
			Assert.Equal(summaries.Length + 1, left.Count);
			for (int i = 0; i < summaries.Length; i++)
				for (int reel = 0; reel < 5; reel++)
					for (int row = 0; row < 3; row++)
						if (summaries[i].Reels[reel].Symbols[row].Symbol != summaries[i].TxReels[reel].Symbols[row].Symbol)
							Assert.Equal(summaries[i].TxReels[reel].Symbols[row].Symbol, left[i + 1][reel][row]);
			// The demo's wins are shown, not paid: the balance ends as the server's.
			Assert.EndsWith("58", GameObject.Find("DialogMessage").transform.Find("FreeSpinWinNotify/MessageLabel").GetComponent<UILabel>().text);
			Assert.Equal(answer.CurrentBalance, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
