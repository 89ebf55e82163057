/*
 * Checks I016's asteroid cascades and its shield game against the StandIn game server. Each test
 * seeds the first spin so that its JSON answer has the wanted shape, then opens machine 16 from
 * the lobby. SpinTo hooks spinCompleted, clicks spin and waits until the answer has come and the
 * given condition holds. Cascades are checked by the symbols left on the reels and by the balance.
 * The shield game is checked by clicking three guns for the first round, then waiting for the
 * summary notice and the bet state.
 */
using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Newtonsoft.Json.Linq;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I016 (Bit8) entered from the lobby against the stand-in: the asteroid cascades and the shield game
	/// whose rounds of intruders play until the shields are gone.
	/// </summary>
	[Collection("Engine")]
	public class I016Tests : I0MachineTests
	{
		static readonly M4GameDefinition Bit8 = M4Games.All["M4-0062"];

		/// <summary>
		/// The wait is capped at seconds, which is 30 unless the caller gives another value.
		/// </summary>
		static SpinResponse SpinTo(Bit8SlotMachine machine, Func<SpinResponse, bool> end, double seconds = 30)
		{
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => answer != null && end(answer), seconds));
			return answer;
		}

		[Fact]
		public void AsteroidsShotInTwoCascadesSlideTheReelsAndPayTheirPrizesAndLines()
		{
			// Two cascades, the first with a line win of its own, and no shield game.
			this.SeedFirstSpin(Bit8, 25, spin =>
			{
				JToken cascades = spin.SelectToken("bonus.bonus_data[0].properties.cascade_summaries");
				// Only one bonus entry means the shield game does not start.
				return cascades != null && cascades.Count() == 2 && cascades[0]["reel_wins"].Any() && spin["bonus"]["bonus_data"].Count() == 1;
			});
			Account account;
			Bit8SlotMachine machine = this.Open<Bit8SlotMachine>(16, out account);
			long before = MyInfo.Instance.Balance;

			// The eBet state means the round, cascades included, has ended.
			SpinResponse answer = SpinTo(machine, a => State(machine) == SlotMachine.EState.eBet, 60);
			// The second summary is the last cascade, and its CascadedReels are what the reels
			// must show at the end.
			CascadeSummary last = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<Bit8FeatureProperties>().CascadeSummaries[1];
			for (int reel = 0; reel < last.CascadedReels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(last.CascadedReels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			// TotalWin covers every cascade's prizes and lines.
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void ThreeScattersOpenTheShieldGameWhoseRoundsPlayUntilTheShieldsAreGone()
		{
			// Requiring at least two rounds makes sure that some rounds pick their lanes by
			// themselves.
			this.SeedFirstSpin(Bit8, 25, spin =>
				spin["bonus"] != null && spin["bonus"]["bonus_data"].Count() == 1 && (string)spin["bonus"]["bonus_data"][0]["bonus_type"] == "Pick Feature"
				&& spin["bonus"]["bonus_data"][0]["properties"]["rounds"].Count() >= 2);
			Account account;
			Bit8SlotMachine machine = this.Open<Bit8SlotMachine>(16, out account);
			long before = MyInfo.Instance.Balance;
			Transform bonus = GameObject.Find("Bonus").transform;
			Transform guns = bonus.Find("GunSet");
			GameObject ui = GameObject.Find("MACHINE-I016/UI");

			// The machine's UI gives way to the shield game once its intro has shown. The player picks the first round's
			// lanes; the next rounds pick theirs by themselves.
			SpinResponse answer = SpinTo(machine, a => !ui.activeSelf);
			foreach (string gun in new string[] { "Gun2", "Gun4", "Gun5" })
				guns.Find(gun).SendMessage("OnClick");
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool summary = false;
			Assert.True(RunUntil(() =>
			{
				// The flag is combined with |= so it stays set after the notice closes, which
				// happens before the machine returns to eBet.
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && State(machine) == SlotMachine.EState.eBet;
			}, 120));

			Bit8FeatureProperties shields = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<Bit8FeatureProperties>();
			// The last attack of the last round must leave no shields.
			Assert.Equal(0, shields.Rounds.Last().Attacks.Last().ShieldsRemaining);
			// Passing true includes inactive children, so every shield sprite is checked.
			Assert.All(bonus.Find("Shield").GetComponentsInChildren<UISprite>(true), glass => Assert.False(glass.enabled));
			// The score label shows the sum of the rounds' wins as a plain ToString, with no
			// thousands separators.
			Assert.Equal(shields.Rounds.Sum(r => r.TotalWonThisRound).ToString(), bonus.Find("Score").GetComponent<UILabel>().text);
			// The balance is the start minus the total bet, plus TotalWin, and it matches the
			// server's CurrentBalance.
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
