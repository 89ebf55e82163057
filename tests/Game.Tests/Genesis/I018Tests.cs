using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I018;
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
	/// I018 (CTC), a feature-only game entered from the lobby: each spin is the chain list_features, first_order,
	/// spin_request_key, run_feature; its chickens cross on CROSSWALKs, and the one that crosses opens its bonus.
	/// </summary>
	[Collection("Engine")]
	public class I018Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I018Tests()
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

		/// <summary>A seed whose first draw shows a CROSSWALK in the chicken's row on every reel: it crosses at once.</summary>
		static int SeedCrossing(int chicken)
		{
			CTCGame game = (CTCGame)M4Games.All["M4-0060"];
			return Enumerable.Range(1, 1000000).First(s =>
			{
				Reel[] reels = game.DrawReels(new System.Random(s));
				return Enumerable.Range(0, chicken + 1).All(c => reels.All(r => (r.Symbols[c].Symbol == game.Scatter) == (c == chicken)));
			});
		}

		static SlotMachine.EState State(SlotMachine machine)
		{
			return (SlotMachine.EState)typeof(SlotMachine).GetProperty("M_State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine);
		}

		CTCSlotMachine Open(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<CTCSlotMachine>(this.server, 18, out account);
		}

		[Fact]
		public void I018OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			CTCSlotMachine machine = this.Open(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && State(machine) == SlotMachine.EState.eBet));

			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(answer.CurrentBalance, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
			[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void AChickenThatCrossesPlaysItsBonusToTheEndAndPaysIt(int chicken)
		{
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(SeedCrossing(chicken));
			Account account;
			CTCSlotMachine machine = this.Open(out account);
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf && State(machine) == SlotMachine.EState.eBet;
			}, 120));

			Assert.True(intro);
			BonusData bonus = answer.SpinResult.Bonus.BonusData[1];
			Assert.Equal(CTCGame.BonusTypes[chicken], bonus.BonusType);
			Assert.True(bonus.TotalBonusWin > 0);
			Assert.Equal(answer.CurrentBalance, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
			[Fact]
		public void ALaterSessionFindsTheChickensAndTheBetOfTheLastSpin()
		{
			CTCGame game = (CTCGame)M4Games.All["M4-0060"];
			// A first draw that moves the first chicken a step, and no other.
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(Enumerable.Range(1, 100000).First(s =>
			{
				Reel[] reels = game.DrawReels(new System.Random(s));
				return reels[0].Symbols[0].Symbol == game.Scatter && reels[1].Symbols[0].Symbol != game.Scatter && reels[0].Symbols[1].Symbol != game.Scatter && reels[0].Symbols[2].Symbol != game.Scatter;
			}));
			Account account;
			CTCSlotMachine machine = this.Open(out account);
			machine.OnClickBetMoneyPlus();
			int bet = machine.BetMoneyPerLine;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => MyInfo.Instance.Balance == account.Balance && State(machine) == SlotMachine.EState.eBet));

			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			Game.Tests.Shell.StartupTests.ResetWorld();
			machine = this.Open(out account);
			Assert.Equal(bet, machine.BetMoneyPerLine);
			Assert.Equal(new long[] { 1, 0, 0 }, GameObject.Find("Chickens").GetComponent<CTCChickenController>().GetCurrentChickenPosition());
		}
	}
}
