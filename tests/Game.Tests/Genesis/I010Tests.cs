using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>I010 (GOG), a 4 by 4 line game whose free spins turn the grid, entered from the lobby against the stand-in.</summary>
	[Collection("Engine")]
	public class I010Tests : I0MachineTests
	{
		[Fact]
		public void FreeSpinsTurnTheGridAQuarterFourTimesAndPayEachTurnsLines()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["GIZA_M4_V1"];
			this.Seed(draws => FreeSpinsWithoutRetrigger(game, draws));
			Account account;
			GOGSlotMachine machine = this.Open<GOGSlotMachine>(10, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Animator frame = GameObject.Find("Background/ReelBG").GetComponent<Animator>();
			System.Collections.Generic.List<string> states = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<long> shown = new System.Collections.Generic.List<long>();
			Assert.True(PlayFreeSpinsToTheSummary(machine, true, () =>
			{
				if (machine.IsFreeSpin && (shown.Count == 0 || shown[shown.Count - 1] != MyInfo.Instance.Balance))
					shown.Add(MyInfo.Instance.Balance);
				string state = new[] { "Door_Opening", "Door_Closing", "Rotate_Background_1", "Rotate_Background_2", "Rotate_Background_3", "Rotate_Background_4" }
					.FirstOrDefault(n => frame.GetCurrentAnimatorStateInfo(0).IsName(n));
				if (state != null && (states.Count == 0 || states[states.Count - 1] != state))
					states.Add(state);
			}));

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

		[Fact]
		public void ATapOnAutoSpinDuringTheFreeSpinsIsRefusedAndTheyPlayToTheirSummary()
		{
			M4GameDefinition game = M4Games.All["GIZA_M4_V1"];
			this.Seed(draws => FreeSpinsWithoutRetrigger(game, draws));
			Account account;
			GOGSlotMachine machine = this.Open<GOGSlotMachine>(10, out account);
			Player.PlayerHost.Deliver("MACHINE-I010/UI/imBtnSpin");

			// Between a free spin's turns (its next turn pending), a tap on auto spin is refused: no count to pick.
			GameObject popup = GameObject.Find("MACHINE-I010/UI").transform.Find("objAutoSpinPopup").gameObject;
			bool tapped = false;
			Assert.True(PlayFreeSpinsToTheSummary(machine, true, () =>
			{
				Assert.False(popup.activeSelf);
				if (tapped || !machine.IsInvoking("Rotate"))
					return;
				tapped = true;
				Player.PlayerHost.Deliver("MACHINE-I010/UI/imBtnAutoSpin");
			}));
			Assert.True(tapped);
			lock (this.server.Sync)
				Assert.Equal(account.Balance, MyInfo.Instance.Balance);
		}
	}
}
