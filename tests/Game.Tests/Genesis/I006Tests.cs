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
	/// <summary>I006 (JQ): gems collected by its spins, three scatters offering the Cyclops, Hydra and Skeletons bonuses.</summary>
	[Collection("Engine")]
	public class I006Tests : IDisposable
	{
		readonly GameServer server = new GameServer();
		readonly JQGame game = (JQGame)M4Games.All["JASON_V2"];

		public I006Tests()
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

		JQSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<JQSlotMachine>(this.server, 6, out account);
		}

		/// <summary>The service draws from this seed: a first spin (its reels and its order) that shows three scatters.</summary>
		void SeedATriggeringSpin()
		{
			int seed = Enumerable.Range(1, 100000).First(s => this.game.CountScatters(this.game.DrawReels(new System.Random(s))) >= this.game.ScattersForFreeSpins);
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
		}

		[Fact]
		public void I006OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			JQSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(25, machine.BetLineCount);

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
		public void TheChosenCyclopsFreeSpinsPlayToTheEndAndPayTheirWins()
		{
			this.SeedATriggeringSpin();
			Account account;
			JQSlotMachine machine = this.OpenMachine(out account);
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();

			GameObject choice = null;
			Assert.True(RunUntil(() => (choice = GameObject.Find("BonusSelector/Cyclops/Button")) != null, 30));
			SpinResponse spin = answer;
			choice.SendMessage("OnClick");
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, tapped = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				// The summary, not a retrigger's notice (its count and a second line).
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf && !dialog.Find("FreeSpinWinNotify/MessageLabel").GetComponent<UILabel>().text.Contains("\n");
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 120));

			FreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FreeSpinProperties>();
			Assert.Equal(free.SpinSummaries.Sum(s => s.TotalWonThisRound), answer.SpinResult.TotalBonusWins);
			Assert.Equal(before - machine.TotalBetMoney + spin.SpinResult.TotalWin + answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
