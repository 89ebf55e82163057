using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.Presentation.Reels;
using Reel = Genesis.M4.BusinessLogic.Reel;
using Newtonsoft.Json.Linq;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I017 (FT) entered from the lobby against the stand-in game server: a winning spin whose cascades play to their
	/// end, and free spins whose cascades and coins play to the end.
	/// </summary>
	[Collection("Engine")]
	public class I017Tests : I0MachineTests
	{
		/// <summary>
		/// Seeds the M4 service with the first seed whose first spin (at the opening bet, on the reels given if any) the
		/// condition accepts.
		/// </summary>
		JObject SeedFirstSpin(Func<JObject, bool> condition, Reel[] forced = null)
		{
			M4GameDefinition game = M4Games.All["FORTUNE_TURTLE_V1"];
			SpinRequest request = new SpinRequest { Bet = 1, Lines = 25 };
			Func<System.Random, JObject> play = draws => { game.Forced = forced; return game.Play(request, 25, draws); };
			return play(new System.Random(this.Seed(draws => condition(play(draws)))));
		}

		/// <summary>Runs until done; once the free spins' intro has closed, the player taps spin to start them.</summary>
		static bool PlayFreeSpins(FTSlotMachine machine, Func<bool> done)
		{
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, tapped = false;
			return RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				return done();
			}, 180);
		}

		[Fact]
		public void I017OpensThenASpinCascadesToItsEndAndPaysIt()
		{
			// A win with two cascades, the second of which also turns a cell WILD; no free spins.
			JObject spin = this.SeedFirstSpin(s => s.SelectToken("bonus.bonus_data[0].nested_bonuses") == null
				&& s.SelectTokens("bonus.bonus_data[0].properties.cascade_spin_summaries[*]").Count() == 3
				&& s.SelectToken("bonus.bonus_data[0].properties.cascade_spin_summaries[1].symbol_replacements") != null);
			Account account;
			FTSlotMachine machine = this.Open<FTSlotMachine>(17, out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			int cascades = 0;
			string[] stopped = null;
			((FTScrollingReelSet)machine.ReelPlayer.Reels).OnCascadeDone += (sender, e) => cascades++;
			machine.ReelPlayer.Reels.SpinComplete += (sender, e) => stopped = machine.ReelPlayer.Reels.Reels.SelectMany(r => r.Symbols.Select(s => s.SymbolName)).ToArray();
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			Assert.True(RunUntil(() => cascades == 3 && State(machine) == SlotMachine.EState.eBet));

			// The reels stopped on the answer, then show the last cascade's layout.
			Assert.Equal(answer.SpinResult.Reels.SelectMany(r => r.Symbols.Select(s => s.Symbol)), stopped);

			JToken last = spin.SelectToken("bonus.bonus_data[0].properties.cascade_spin_summaries[2].raw_reels_after_cascade");
			for (int reel = 0; reel < 5; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal((string)last[reel]["symbols"][row]["symbol"], machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void WildsInTwoGroupsTurnEachCellWildOnceAndReportOnce()
		{
			Account account;
			FTSlotMachine machine = this.Open<FTSlotMachine>(17, out account);
			int done = 0, exceptions = 0;
			Application.LogCallback listen = (text, stack, type) => exceptions += type == LogType.Exception ? 1 : 0;
			Application.logMessageReceivedThreaded += listen;
			machine.ReelPlayer.ReplaceWildComplete += (sender, e) => done++;
			// Reel 0 row 0 in one group, reel 1 row 1 in the next.
			machine.ReelPlayer.StartReplaceWild(new SortedList<int, List<int>> { { 0, new List<int> { 0 } }, { 1, new List<int> { 4 } } });
			RunUntil(() => false, 3);
			Application.logMessageReceivedThreaded -= listen;
			Assert.Equal(0, exceptions);
			Assert.Equal(1, done);
			Assert.Equal("WILD", Shown(machine)[0][0]);
			Assert.Equal("WILD", Shown(machine)[1][1]);
		}

		[Fact]
		public void TheQaFreeSpinButtonPlaysTheFreeSpinsWithCascadesAndCoinsToTheEnd()
		{
			Account account;
			FTSlotMachine machine = this.Open<FTSlotMachine>(17, out account);
			// The QA tool's free-spin button forces three scatters; the draw gives free spins whose third coin adds two
			// more, and some of which cascade.
			GameObject button = GameObject.Find("MACHINE-I017/Demo/FreeSpins");
			string[][] columns = { new[] { "A", "SCATTER", "K" }, new[] { "Q", "J", "SCATTER" }, new[] { "SCATTER", "TEN", "KOI" }, new[] { "K", "A", "Q" }, new[] { "J", "FAN", "TEN" } };
			Reel[] gaff = columns.Select((r, c) => new Reel { Position = c, Symbols = r.Select((n, i) => new ReelSymbol { Symbol = n, Index = i }).ToArray() }).ToArray();
			JObject spin = this.SeedFirstSpin(s => s.SelectTokens("bonus.bonus_data[0].nested_bonuses[0].properties.spin_summaries[*].current_coins").Any(c => (long)c == 3)
				&& s.SelectTokens("bonus.bonus_data[0].nested_bonuses[0].properties.spin_summaries[*].cascade_summaries[*]").Count() > 2, gaff);
			JToken free = spin.SelectToken("bonus.bonus_data[0].nested_bonuses[0].properties");

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			int stops = 0, cascades = 0;
			machine.ReelPlayer.Reels.SpinComplete += (sender, e) => stops++;
			((FTScrollingReelSet)machine.ReelPlayer.Reels).OnCascadeDone += (sender, e) => cascades++;
			long before = MyInfo.Instance.Balance;
			button.SendMessage("OnClick");
			Assert.True(PlayFreeSpins(machine, () => stops == 1 + free["spin_summaries"].Count() && State(machine) == SlotMachine.EState.eBet));

			// Every cascade and every coin of the base spin and the free spins played.
			int expected = spin.SelectTokens("bonus.bonus_data[0].properties.cascade_spin_summaries[*]").Count()
				+ free.SelectTokens("spin_summaries[*].cascade_summaries[*]").Count() + free.SelectTokens("spin_summaries[*].coin_cascade_data[*]").Count();
			Assert.Equal(expected, cascades);
			Assert.Equal(gaff.SelectMany(r => r.Symbols.Select(s => s.Symbol)), answer.SpinResult.Reels.SelectMany(r => r.Symbols.Select(s => s.Symbol)));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void TheFreeSpinsShowTheirWinSoFarAsTheBonusWin()
		{
			Account account;
			FTSlotMachine machine = this.Open<FTSlotMachine>(17, out account);
			string[][] columns = { new[] { "A", "SCATTER", "K" }, new[] { "Q", "J", "SCATTER" }, new[] { "SCATTER", "TEN", "KOI" }, new[] { "K", "A", "Q" }, new[] { "J", "FAN", "TEN" } };
			Reel[] gaff = columns.Select((r, c) => new Reel { Position = c, Symbols = r.Select((n, i) => new ReelSymbol { Symbol = n, Index = i }).ToArray() }).ToArray();
			// Free spins of which two or more win, the last of them after the first.
			JObject spin = this.SeedFirstSpin(s => s.SelectTokens("bonus.bonus_data[0].nested_bonuses[0].properties.spin_summaries[*].total_win_this_round").Count(w => (long)w > 0) > 1, gaff);
			long total = spin.SelectTokens("bonus.bonus_data[0].nested_bonuses[0].properties.spin_summaries[*].total_win_this_round").Sum(w => (long)w);

			// The bonus win the player sees through the free spins, each value it takes.
			UILabel bonusWin = GameObject.Find("MACHINE-I017/UI/labelBounsWin").GetComponent<UILabel>();
			System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
			int stops = 0;
			machine.ReelPlayer.Reels.SpinComplete += (sender, e) => stops++;
			GameObject.Find("MACHINE-I017/Demo/FreeSpins").SendMessage("OnClick");
			Assert.True(PlayFreeSpins(machine, () =>
			{
				if (bonusWin.gameObject.activeInHierarchy && (shown.Count == 0 || shown[shown.Count - 1] != bonusWin.text))
					shown.Add(bonusWin.text);
				return stops == 1 + spin.SelectTokens("bonus.bonus_data[0].nested_bonuses[0].properties.spin_summaries[*]").Count() && State(machine) == SlotMachine.EState.eBet;
			}));

			// It climbs with each winning free spin up to their whole win.
			Assert.True(shown.Count(s => s != "0") > 1, string.Join(", ", shown));
			Assert.Equal(total.ToString(), shown[shown.Count - 1]);
		}
	}
}
