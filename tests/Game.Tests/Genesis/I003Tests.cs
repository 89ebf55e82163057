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
	/// <summary>I003 (Orion) entered from the lobby against the stand-in: its spins, and its free spins whose wild stacks slide over their reels.</summary>
	[Collection("Engine")]
	public class I003Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I003Tests()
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

		OrionSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<OrionSlotMachine>(this.server, 3, out account);
		}

		[Fact]
		public void I003OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			OrionSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(50, machine.BetLineCount);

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
		public void FreeSpinsSlideTheirWildStacksOverTheReelsAndPayToTheEnd()
		{
			// A seed whose first draw awards free spins, one of which cuts a wild stack at the top and another at the bottom.
			OrionGame game = (OrionGame)M4Games.All["ORION_M4_V2"];
			int seed = Enumerable.Range(1, 100000).First(s =>
			{
				System.Random draws = new System.Random(s);
				if (game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins)
					return false;
				Reel[][] spins = Enumerable.Range(0, game.FreeSpinsAwarded).Select(i => game.WildPositions(game.DrawReels(draws))).ToArray();
				Func<int, bool> slides = row => spins.Any(reels => reels.Any(r => r.Symbols[row].Symbol == OrionGame.Replace && r.Symbols.Any(x => x.Symbol == "WILD")));
				return slides(0) && slides(3) && spins.All(reels => game.CountScatters(reels) < game.ScattersForFreeSpins);
			});
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			Account account;
			OrionSlotMachine machine = this.OpenMachine(out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			// What the reels show each time their slides have ended.
			List<string[][]> slid = new List<string[][]>();
			((OrionSlotMachineReelPlayer)machine.ReelPlayer).ReelsSlideComplete += (sender, e) =>
				slid.Add(machine.ReelPlayer.Reels.Reels.Select(r => r.Symbols.Select(x => x.SymbolName).ToArray()).ToArray());
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, tapped = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				// The player starts the free spins once their notice is gone.
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 60));

			// Each free spin that cuts a wild stack ends with its reels as it pays them: the Replace cells are WILDs.
			OrionFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<OrionFreeSpinProperties>();
			string[][][] expected = free.SpinSummaries.Select(s => s.WildPositions).Where(w => w.Any(r => r.Symbols.Any(x => x.Symbol == OrionGame.Replace)))
				.Select(w => w.Select(r => r.Symbols.Select(x => x.Symbol == OrionGame.Replace ? "WILD" : x.Symbol).ToArray()).ToArray()).ToArray();
			Assert.NotEmpty(expected);
			Assert.Equal(expected, slid.ToArray());
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
