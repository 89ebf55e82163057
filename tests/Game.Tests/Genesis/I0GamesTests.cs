using System;
using System.Linq;
using System.Reflection;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Tools;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Player;
using StandIn;
using StandIn.M4;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>What every I0 game does the same way, each game's machine entered from the lobby against the stand-in.</summary>
	[Collection("Engine")]
	public class I0GamesTests : I0MachineTests
	{
		/// <summary>
		/// Each row pairs a lobby category passed to Open with the machine type that entry must
		/// build.
		/// </summary>
		[Theory]
		[InlineData(1, typeof(MMSlotMachine))]
		[InlineData(2, typeof(LLSlotMachine))]
		[InlineData(3, typeof(OrionSlotMachine))]
		[InlineData(4, typeof(SKSlotMachine))]
		[InlineData(5, typeof(LPLSlotMachine))]
		[InlineData(6, typeof(JQSlotMachine))]
		[InlineData(7, typeof(EVDALIX.Games.I0.I007.TWSlotMachine))]
		[InlineData(8, typeof(MysticSlotMachine))]
		[InlineData(9, typeof(FGSlotMachine))]
		[InlineData(10, typeof(GOGSlotMachine))]
		[InlineData(12, typeof(RDWSlotMachine))]
		[InlineData(13, typeof(SPWSlotMachine))]
		[InlineData(14, typeof(BSDSlotMachine))]
		[InlineData(15, typeof(PBDSlotMachine))]
		[InlineData(16, typeof(Bit8SlotMachine))]
		[InlineData(19, typeof(EVDALIX.Games.I019.TOLSlotMachine))]
		public void TheGameOpensThenASpinStopsOnTheAnswerAndPaysIt(int category, Type machineType)
		{
			// The room entry (token, M4 login, init) opens the game's machine on the lines its init sent.
			Account account;
			SlotMachine machine = this.Open<SlotMachine>((uint)category, out account);
			Assert.IsType(machineType, machine);
			M4GameDefinition game = M4Games.All[(string)typeof(SlotMachine).GetProperty("GameInitName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine)];
			// The machine must take its line count from the init it received, so it has to equal
			// the definition's lines.
			Assert.Equal(game.Lines.NumberOfLines, machine.BetLineCount);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			// A first spin that wins, with nothing more to play: no bonus win, pick or points (JQ's gems), and no bonus but
			// the record some games keep of each spin (JQ's base spin, PBD's wild bomb).
			this.SeedFirstSpin(game, machine.BetLineCount, spin => (long)spin["total_win"] > 0 && (long)spin["total_bonus_wins"] == 0
				&& spin.SelectToken("state.playable_features") == null && spin.SelectToken("state.points_state.points_collected_this_round[0]") == null
				&& spin.SelectTokens("bonus.bonus_data[*].bonus_type").All(t => (string)t == JQSlotMachine.BASE_SPIN || (string)t == "WildBomb"));

			// The handler fills the answer when the response arrives; until then it is null, which
			// is why the wait below checks it first.
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			// The spin is started by sending OnClick to the button object, as a tap on the UI
			// would, not by calling OnClickSpin.
			GameObject.Find("UI/imBtnSpin").SendMessage("OnClick");
			// The shown balance pays the bet at once; the answer settles it.
			Assert.Equal(before - machine.TotalBetMoney, MyInfo.Instance.Balance);
			// Both conditions are needed: the reels can stop before the credit lands, so the shown
			// balance must also have reached the server's current balance.
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance, 30));

			// Every cell is compared at the same reel and row index in the answer and on the
			// machine's reels.
			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < answer.SpinResult.Reels[reel].Symbols.Length; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			// This guards the seed's condition, so that the balance check below really covers a
			// credit; for example, before 1000, bet 25 and win 40 give 1015.
			Assert.True(answer.SpinResult.TotalWin > 0);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			// The account is the server's state, so it is read under the server's lock.
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		/// <summary>
		/// Only categories 1 to 9 are run, because the object name below is built as "MACHINE-I00"
		/// plus the category; 9 gives "MACHINE-I009", while 10 would give "MACHINE-I0010".
		/// </summary>
		[Theory]
		[InlineData(1)]
		[InlineData(2)]
		[InlineData(3)]
		[InlineData(4)]
		[InlineData(5)]
		[InlineData(6)]
		[InlineData(7)]
		[InlineData(8)]
		[InlineData(9)]
		public void AWinIsShownByTheTickerAndTheBalanceByTheGameMenuWhoseExitLeavesForTheLobby(int category)
		{
			Account account;
			SlotMachine machine = this.Open<SlotMachine>((uint)category, out account);
			M4GameDefinition game = M4Games.All[(string)typeof(SlotMachine).GetProperty("GameInitName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine)];
			// A first spin that wins on its lines alone, as in the test above.
			this.SeedFirstSpin(game, machine.BetLineCount, spin => (long)spin["total_win"] > 0 && (long)spin["total_bonus_wins"] == 0
				&& spin.SelectToken("state.playable_features") == null && spin.SelectToken("state.points_state.points_collected_this_round[0]") == null
				&& spin.SelectTokens("bonus.bonus_data[*].bonus_type").All(t => (string)t == JQSlotMachine.BASE_SPIN || (string)t == "WildBomb"));
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			string name = "MACHINE-I00" + category;
			UILabel balance = GameObject.Find("POPUP.GameMenu/balance").GetComponent<UILabel>();
			// At the start, the menu's balance label shows the shown balance in this long format;
			// the reward label further down is compared in the shorter form.
			Assert.Equal(CommonTools.MoneyFormat(MyInfo.Instance.Balance, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true), balance.text);

			PlayerHost.Deliver(name + "/UI/imBtnSpin");
			UILabel reward = GameObject.Find(name + "/ResultWin/rewardText").GetComponent<UILabel>();
			// The wait ends only once both the ticker shows the whole win and the menu shows the
			// server's balance after the spin.
			Assert.True(RunUntil(() => answer != null && reward.text == CommonTools.MoneyFormat(answer.SpinResult.TotalWin, MoneyCurrency.None, MoneyType.FullMoney)
				&& balance.text == CommonTools.MoneyFormat(answer.CurrentBalance, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true), 30));

			// The menu is opened first, because its exit button is inside it.
			Shell.LobbyFormTests.Tap("POPUP.GameMenu/menuButton");
			PlayerHost.Deliver("POPUP.GameMenu/menu/exitButton");
			// The lobby scene is not enough on its own; the machine's object must also be gone.
			Assert.True(RunUntil(() => EngineLoop.ActiveScene == "Lobby" && GameObject.Find(name) == null));
			lock (this.server.Sync)
				Assert.Null(account.Room);
		}

		[Fact]
		public void TheWinTickersCloseHidesIt()
		{
			// The ticker counts with its money text alone (no sprite text), as in every I0 machine.
			Account account;
			SlotMachine machine = this.Open<SlotMachine>(4, out account);
			// The win has no bonus, so the ticker that shows is the base spin's and nothing plays
			// after it.
			this.SeedFirstSpin(M4Games.All["SAVANAH_KING_96_M4"], machine.BetLineCount, spin => (long)spin["total_win"] > 0 && spin["bonus"] == null);
			PlayerHost.Deliver("MACHINE-I004/UI/imBtnSpin");
			SlotResultWin ticker = machine.ResultWinTicker;
			// The wait covers both the ticker showing and the reels stopping, so the close is
			// delivered only after the spin is over.
			Assert.True(RunUntil(() => ticker.gameObject.activeSelf && !machine.ReelPlayer.Reels.IsSpinning(), 30));

			PlayerHost.Deliver("MACHINE-I004/ResultWin OnClickClose");
			Assert.True(RunUntil(() => !ticker.gameObject.activeSelf));
		}
	}
}
