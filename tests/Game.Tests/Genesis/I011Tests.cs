using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I011;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Newtonsoft.Json.Linq;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I011 (Gumball) entered from the lobby against the stand-in: each spin is its four-request chain, whose run drops a
	/// gumball; the balls' features, the free games and the demo button's reels.
	/// </summary>
	[Collection("Engine")]
	public class I011Tests : I0MachineTests
	{
		/// <summary>The exceptions the game logs (the engine logs those its callbacks and coroutines throw).</summary>
		readonly List<string> exceptions = new List<string>();
		readonly Application.LogCallback listen;

		public I011Tests()
		{
			this.listen = (text, stack, type) => { if (type == LogType.Exception) lock (this.exceptions) this.exceptions.Add(text); };
			Application.logMessageReceivedThreaded += this.listen;
		}

		public override void Dispose()
		{
			Application.logMessageReceivedThreaded -= this.listen;
			base.Dispose();
		}

		static readonly GumballGame Gumball = (GumballGame)M4Games.All["GUMBALL_M4_V1_RECORDER"];

		/// <summary>The bonus data of a first run: its ball (properties) and the ball's feature (nested bonuses).</summary>
		static JObject FirstRun(System.Random draws)
		{
			GumballFeatureRunRequest run = new GumballFeatureRunRequest { Order = "o", SpinRequest = new SpinRequest { Bet = 1, Lines = 25 } };
			return (JObject)Gumball.RunFeature(run, run.SpinRequest, 25, draws)["bonus"]["bonus_data"][0];
		}

		/// <summary>Seeds a first run that drops the ball (free games: without a retrigger among them); gives the seed.</summary>
		int SeedFor(string ball)
		{
			return this.Seed(draws =>
			{
				JObject data = FirstRun(draws);
				return (string)data["properties"]["picked_gumball"] == ball
					&& !data.SelectTokens("nested_bonuses[0].properties.spin_summaries[*].caused_retrigger").Any(t => (bool)t);
			});
		}

		[Fact]
		public void I011OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			this.SeedFor("BLANK");
			GumballSlotMachine machine = this.Open<GumballSlotMachine>(11, out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);

			SpinResponseEvent answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && State(machine) == SlotMachine.EState.eBet));

			Assert.Equal(Cells(answer.response.SpinResult.Reels), Shown(machine));
			Assert.Equal(before - machine.TotalBetMoney + answer.response.SpinResult.TotalWin, MyInfo.Instance.Balance);
			// The first entry has no last spin to restore.
			Assert.Empty(this.exceptions);
			lock (this.server.Sync)
				Assert.Equal(answer.response.CurrentBalance, account.Balance);
		}

		/// <summary>Each ball's feature plays on the reels (its WILDs and upgrades swap the cells) and its win is paid.</summary>
		[Theory]
		[InlineData("RANDOM_MULTIPLIER")]
		[InlineData("RANDOM_WILDS")]
		[InlineData("RANDOM_SYMBOL_UPGRADE")]
		[InlineData("LARGE_CREDIT_PRIZE")]
		public void ABallsFeaturePlaysOnTheReelsAndItsWinIsPaid(string ball)
		{
			Account account;
			int seed = this.SeedFor(ball);
			GumballSlotMachine machine = this.Open<GumballSlotMachine>(11, out account);
			SpinResponseEvent answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && State(machine) == SlotMachine.EState.eBet, 30));
			// The win cycle shows a credit prize (a win off the reels) among the scatter wins.
			Assert.Empty(this.exceptions);

			string played = ball == "RANDOM_WILDS" ? "nested_bonuses[0].properties.substituted_reels" : ball == "RANDOM_SYMBOL_UPGRADE" ? "nested_bonuses[0].properties.replaced_reels" : "properties.reels";
			Assert.Equal(FirstRun(new System.Random(seed)).SelectToken(played).Select(r => r["symbols"].Select(c => (string)c["symbol"]).ToArray()).ToArray(), Shown(machine));
			Assert.Equal(before - machine.TotalBetMoney + answer.response.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.response.CurrentBalance, account.Balance);
		}

		/// <summary>The first bet tap shows the bet tip (its click comes on the mouse's release, after the press any key closes it on) and its close button closes it.</summary>
		[Fact]
		public void TheFirstBetTapShowsTheTipAndItsCloseButtonClosesIt()
		{
			Account account;
			GumballSlotMachine machine = this.Open<GumballSlotMachine>(11, out account);
			int bet = machine.BetMoneyPerLine;
			Shell.LobbyFormTests.Tap("MACHINE-I011/UI/btnBetPreLinePlus");
			Assert.NotNull(GameObject.Find("MACHINE-I011/UI/ChangeBetTip"));
			Assert.Equal(bet, machine.BetMoneyPerLine);
			Shell.LobbyFormTests.Tap("MACHINE-I011/UI/ChangeBetTip/BtnClose");
			Assert.Null(GameObject.Find("MACHINE-I011/UI/ChangeBetTip"));
		}

		/// <summary>The demo button's reels go with the spin as its player choice; the development service plays them.</summary>
		[Fact]
		public void TheDemoButtonsReelsArePlayedAndShown()
		{
			Account account;
			this.SeedFor("BLANK");
			GumballSlotMachine machine = this.Open<GumballSlotMachine>(11, out account);
			SpinResponseEvent answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e;
			long before = MyInfo.Instance.Balance;
			GameObject.Find("Demo/Reels").SendMessage("OnClick");
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && State(machine) == SlotMachine.EState.eBet, 30));

			// The scene form's demo reels: five PIC1 on the middle line.
			string[][] demo = { new[] { "A", "PIC1", "K" }, new[] { "Q", "PIC1", "J" }, new[] { "T", "PIC1", "N" }, new[] { "K", "PIC1", "A" }, new[] { "J", "PIC1", "Q" } };
			Assert.Equal(demo, Cells(answer.response.SpinResult.Reels));
			Assert.Equal(demo, Shown(machine));
			Assert.Contains(answer.response.SpinResult.ReelWins, w => w.LineNumber == 1 && w.Symbol == "PIC1" && w.OfKind == 5);
			Assert.Equal(before - machine.TotalBetMoney + answer.response.SpinResult.TotalWin, MyInfo.Instance.Balance);
		}

		/// <summary>The next entry asks for the last spin (last_spin): its bet and the gumballs it left are shown again.</summary>
		[Fact]
		public void TheNextEntryRestoresTheLastSpinsBetAndGumballs()
		{
			Account account;
			this.SeedFor("BLANK");
			GumballSlotMachine machine = this.Open<GumballSlotMachine>(11, out account);
			UILabel gumballs = GameObject.Find("GumballMachine/GumballsLeft").GetComponent<UILabel>();
			machine.OnClickBetMoneyPlus();
			int bet = machine.BetMoneyPerLine;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eBet && gumballs.text == (GumballGame.Gumballs - 1).ToString(), 30));

			Account again;
			machine = this.Open<GumballSlotMachine>(11, out again);
			Assert.Same(account, again);
			Assert.NotEqual(1, bet);
			Assert.Equal(bet, machine.BetMoneyPerLine);
			Assert.Equal((GumballGame.Gumballs - 1).ToString(), GameObject.Find("GumballMachine/GumballsLeft").GetComponent<UILabel>().text);
		}

		[Fact]
		public void FreeGamesPlayToTheEndAndPayTheirWins()
		{
			Account account;
			this.SeedFor("FREE_GAMES");
			GumballSlotMachine machine = this.Open<GumballSlotMachine>(11, out account);
			List<SpinResponseEvent> answers = new List<SpinResponseEvent>();
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answers.Add(e);
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIdle, 30));
			machine.OnClickSpin();

			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool summary = false;
			Assert.True(RunUntil(() =>
			{
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && State(machine) == SlotMachine.EState.eBet;
			}, 120));
			Assert.Single(answers);
			Assert.Equal(before - machine.TotalBetMoney + answers[0].response.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answers[0].response.CurrentBalance, account.Balance);
		}
	}
}
