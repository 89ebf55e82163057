/*
 * Runs the CTC machine through whole spins in the engine and checks each result three ways: what
 * the client shows, the SpinResponse that came back, and the server's own account. Tests that need
 * a set outcome hand Seed a predicate over the game's drawn reels before opening the machine. They
 * subscribe to spinCompleted before clicking spin so the answer is captured. They wait with
 * RunUntil polls on the machine state and dialog objects rather than fixed delays.
 */
using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I018;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I018 (CTC), a feature-only game entered from the lobby: each spin is the chain list_features, first_order,
	/// spin_request_key, run_feature; its chickens cross on CROSSWALKs, and the one that crosses opens its bonus.
	/// </summary>
	[Collection("Engine")]
	public class I018Tests : I0MachineTests
	{
		/// <summary>
		/// Every test enters the same machine: the base class's generic Open with CTCSlotMachine
		/// and number 18, which also hands back the server-side account.
		/// </summary>
		CTCSlotMachine Open(out Account account)
		{
			return this.Open<CTCSlotMachine>(18, out account);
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
			// Checked as soon as OnClickSpin returns, so the bet is already gone from the shown
			// balance; e.g. 10000 with a TotalBetMoney of 250 shows 9750.
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			// The wait ends only when the answer is in, the reels have stopped and the machine is
			// back in eBet, so the symbol checks below compare reels at rest.
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && State(machine) == SlotMachine.EState.eBet));

			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(answer.CurrentBalance, MyInfo.Instance.Balance);
			// Server state is read under its Sync lock, the same lock every test here takes before
			// touching the server's accounts.
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void AChickenThatCrossesPlaysItsBonusToTheEndAndPaysIt(int chicken)
		{
			// A first draw that shows a CROSSWALK in the chicken's row on every reel: it crosses at once.
			CTCGame game = (CTCGame)M4Games.All["M4-0060"];
			this.Seed(draws =>
			{
				Reel[] reels = game.DrawReels(draws);
				// True only when no row with a lower index than the chicken's has a scatter on any
				// reel and the chicken's row has one on every reel; e.g. with chicken 2, rows 0
				// and 1 are free of it and row 2 is all scatter.
				return Enumerable.Range(0, chicken + 1).All(c => reels.All(r => (r.Symbols[c].Symbol == game.Scatter) == (c == chicken)));
			});
			Account account;
			CTCSlotMachine machine = this.Open(out account);
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, summary = false;
			// Both dialogs are latched with |= because each is shown only for a while and a poll
			// may fall between. The wait ends once the win summary has been seen, has closed
			// again, and the machine is back in eBet.
			Assert.True(RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf && State(machine) == SlotMachine.EState.eBet;
			}, 120));

			Assert.True(intro);
			// The second bonus entry is the one checked: its type must be CTCGame.BonusTypes at
			// the chicken's index, and it must have paid something.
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
			this.Seed(draws =>
			{
				Reel[] reels = game.DrawReels(draws);
				// Reel 0 must show the scatter in row 0 and in neither other row, and reel 1 must
				// lack it in row 0; the remaining reels are left to the draw.
				return reels[0].Symbols[0].Symbol == game.Scatter && reels[1].Symbols[0].Symbol != game.Scatter && reels[0].Symbols[1].Symbol != game.Scatter && reels[0].Symbols[2].Symbol != game.Scatter;
			});
			Account account;
			CTCSlotMachine machine = this.Open(out account);
			machine.OnClickBetMoneyPlus();
			int bet = machine.BetMoneyPerLine;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => MyInfo.Instance.Balance == account.Balance && State(machine) == SlotMachine.EState.eBet));

			// Dropping the connection and resetting the world before opening again makes the
			// second Open a later session, whose bet and chicken positions are then compared with
			// the first.
			Singleton<EVDALIX.ELTATEC.KLPConnector>.Instance.Disconnect();
			Game.Tests.Shell.StartupTests.ResetWorld();
			machine = this.Open(out account);
			Assert.Equal(bet, machine.BetMoneyPerLine);
			// One step for the first chicken and none for the other two, as the seeded draw set
			// up.
			Assert.Equal(new long[] { 1, 0, 0 }, GameObject.Find("Chickens").GetComponent<CTCChickenController>().GetCurrentChickenPosition());
		}
	}
}
