/*
 * Drives the A0, C0 and D0 line slots in local mode. Each test resets the engine, loads the
 * machine scene through LoadScene and waits for the machine's Reset state. It then fixes the stops
 * with SendTestSetDeck and clicks through SendMessage, as the UI would. Expected wins are read
 * from the machine's SlotLogic.json wherever the test reads them. SlotGRC's PlayerMoney holds the
 * result as soon as the spin is answered, whereas MyInfo loses only the bet at that point and
 * receives the win once the round is back in Reset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.Games;
using Newtonsoft.Json.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using static Game.Tests.Shell.StartupTests;
using A0 = EVDALIX.Games.A0;
using C0 = EVDALIX.Games.C0;
using D0 = EVDALIX.Games.D0;
using A0State = EVDALIX.ELTATEC.SlotMachineA0.SlotMachineA0State;
using C0State = EVDALIX.ELTATEC.SlotMachineC0.SlotMachineC0State;
using D0State = EVDALIX.ELTATEC.SlotMachineD0.SlotMachineD0State;

namespace Game.Tests.Games
{
	/// <summary>
	/// The line-slot machines in local mode (no game server): the machine scene starts, sits down and
	/// resets through its SlotGRC, and a spin on a fixed deck pays by the machine's tables.
	/// </summary>
	[Collection("Engine")]
	public class LineSlotMachineTests
	{
		/// <summary>
		/// This starting balance is placed in MyInfo before the scene loads, and every expected sum
		/// below is this value, minus the bet, plus the win.
		/// </summary>
		const long Balance = 1000000;

		/// <summary>
		/// Resets the engine, loads the game, places the balance and loads the scene, then waits
		/// within the limit of 30 for GameMain.Instance to be a T; a scene that starts another
		/// machine type fails the assert instead of returning null.
		/// </summary>
		static T StartMachine<T>(string scene) where T : GameMain
		{
			EngineLoop.Reset();
			Game.Tests.Shell.StartupTests.UseGame();
			Singleton<MyInfo>.Instance.Balance = Balance;
			EngineLoop.SceneLoader = LoadScene;
			EngineLoop.LoadScene(scene);
			T machine = null;
			Assert.True(EngineLoop.RunUntil(() => (machine = GameMain.Instance as T) != null, 30));
			return machine;
		}

		[Fact]
		public void A0_entered_from_the_local_lobby_sits_down_resets_shows_the_balance_and_exits_to_the_lobby()
		{
			EngineLoop.Reset();
			Game.Tests.Shell.StartupTests.UseGame();
			EngineLoop.SceneLoader = LoadScene;
			Singleton<MyInfo>.Instance.Balance = Balance;
			// Local mode lets StartGame go through the session as the lobby would, with no server
			// answering.
			SingletonNetwork<Session>.Instance.CurrentState = Session.State.LocalMode;

			Assert.True(SingletonNetwork<SessionGame>.Instance.StartGame(NEMOGameSSN.NGSSN_SLOTMACHINE_A0, 1));
			A0.SlotMachine machine = null;
			// The machine is assigned inside the predicate, and the wait lasts until it has sat
			// down and reached Reset.
			Assert.True(EngineLoop.RunUntil(() => (machine = GameMain.Instance as A0.SlotMachine) != null && machine.State == A0State.SMA0S_Reset, 300));
			Assert.Equal("MACHINE-A001", EngineLoop.ActiveScene);
			Assert.Equal(Balance, Singleton<MyInfo>.Instance.Balance);
			// SlotGRC starts from the same balance as MyInfo.
			Assert.Equal(Balance, A0.SlotGRC.Instance.PlayerMoney);

			machine.ExitGame();
			// ExitGame must load the Lobby scene again.
			Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == "Lobby", 300));
		}

		static JObject Data(string machine)
		{
			return JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "Games", machine, "SlotLogic.json")));
		}

		/// <summary>
		/// Pay is a multiple of the per-line bet, and rewards are indexed by count minus one:
		/// Pay(data, 3, 4) reads payTable[3].rewards[3].
		/// </summary>
		static int Pay(JObject data, int kind, int count)
		{
			return (int)data["payTable"][kind]["rewards"][count - 1];
		}

		static A0.SlotMachine ReadyA0()
		{
			A0.SlotMachine machine = StartMachine<A0.SlotMachine>("MACHINE-A001");
			Assert.True(EngineLoop.RunUntil(() => machine.State == A0State.SMA0S_Reset, 100));
			return machine;
		}

		static void SpinA0(A0.SlotMachine machine, string deck)
		{
			// The deck has to be set before the click, because it decides where the next spin
			// stops.
			A0.SlotGRC.Instance.SendTestSetDeck(deck);
			machine.gameObject.SendMessage("OnClickSpin");
			// Waiting past Wait and Reset means the spin has been answered and the machine has
			// moved on to Spin, FreeSpinStart or BonusGameStart.
			Assert.True(EngineLoop.RunUntil(() => machine.State != A0State.SMA0S_Wait && machine.State != A0State.SMA0S_Reset, 100));
		}

		[Fact]
		public void A0_spin_on_a_fixed_deck_pays_the_line_the_pay_table_says()
		{
			A0.SlotMachine machine = ReadyA0();
			// The total bet is the per-line bet times the number of lines bet.
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Table 0, stops 8,8,0,0,13: line 16 shows four of kind 3, nothing else pays.
			SpinA0(machine, "08800D");

			int pay = Pay(Data("A0"), 3, 4);
			A0.SlotLogic logic = A0.SlotLogic.Instance;
			Assert.Equal(1, logic.LineMadeCount());
			Assert.Equal(16, logic.ResultRank[logic.MostRewardLine(machine.BetMoneyPerLine)].line);
			Assert.Equal((long)pay * machine.BetMoneyPerLine, logic.RewardLine(machine.BetMoneyPerLine));
			Assert.Equal(Balance - bet + (long)pay * machine.BetMoneyPerLine, A0.SlotGRC.Instance.PlayerMoney);
			Assert.Equal(Balance - bet, Singleton<MyInfo>.Instance.Balance);
			// The machine is still in Spin here because the reels have not stopped, which is why
			// MyInfo does not hold the win yet.
			Assert.Equal(A0State.SMA0S_Spin, machine.State);

			// The reels stop on the deck, the line is shown and the win is paid into the balance.
			Assert.True(EngineLoop.RunUntil(() => machine.State == A0State.SMA0S_Reset, 600));
			Assert.Equal(Balance - bet + (long)pay * machine.BetMoneyPerLine, Singleton<MyInfo>.Instance.Balance);
		}

		[Fact]
		public void A0_spin_the_server_refuses_gives_the_bet_back_and_unlocks_the_machine()
		{
			A0.SlotMachine machine = ReadyA0();

			// The server holds less than the bet, so it answers the spin with an error.
			A0.SlotGRC.Instance.PlayerMoney = 0;
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(EngineLoop.RunUntil(() => machine.State == A0State.SMA0S_Reset, 100));
			// The balance is back to its start and the reels are not playing, so the bet is
			// returned and the machine can spin again.
			Assert.Equal(Balance, Singleton<MyInfo>.Instance.Balance);
			Assert.False(machine.ReelPlayer.IsPlayReels());
		}

		[Fact]
		public void A0_three_scatters_start_the_free_spins_the_pay_table_gives()
		{
			A0.SlotMachine machine = ReadyA0();

			SpinA0(machine, "0XXH5J");

			Assert.True(A0.SlotLogic.Instance.IsMadeScatter());
			Assert.Equal(A0State.SMA0S_FreeSpinStart, machine.State);
			// The free-spin count is the pay table's entry for kind 10 with three symbols, read as
			// a number of spins rather than money.
			Assert.Equal(Pay(Data("A0"), 10, 3), machine.FreeSpinCount);
		}

		[Fact]
		public void A0_three_bonuses_start_the_bonus_game_with_the_bet_and_its_multiple()
		{
			A0.SlotMachine machine = ReadyA0();
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			SpinA0(machine, "01LXVV");

			Assert.True(A0.SlotLogic.Instance.IsMadeBonus());
			Assert.Equal(A0State.SMA0S_BonusGameStart, machine.State);
			// The bonus pot starts at the whole bet, and its multiple is the third entry of
			// bonusGameMultiple.
			Assert.Equal(bet, A0.SlotGRC.Instance.BonusGameAccMoney);
			Assert.Equal((int)Data("A0")["bonusGameMultiple"][2], A0.SlotGRC.Instance.BonusGameAccMultiple);
		}

		[Fact]
		public void A0_bet_buttons_hold_the_bounds_of_the_bet_table()
		{
			A0.SlotMachine machine = ReadyA0();
			List<int> bets = Data("A0")["betMoneyTable"].ToObject<List<int>>();

			// Pressing more times than there are entries shows that the bet stops at the top of
			// the table instead of wrapping.
			for (int i = 0; i < bets.Count + 2; i++) machine.gameObject.SendMessage("OnClickBetMoneyPlus");
			Assert.Equal(bets.Last(), machine.BetMoneyPerLine);
			machine.gameObject.SendMessage("OnClickBetMoneyMinus");
			// A single minus press steps back exactly one entry.
			Assert.Equal(bets[bets.Count - 2], machine.BetMoneyPerLine);
			for (int i = 0; i < bets.Count + 2; i++) machine.gameObject.SendMessage("OnClickBetMoneyMinus");
			Assert.Equal(bets[0], machine.BetMoneyPerLine);

			machine.gameObject.SendMessage("OnClickBetLinePlus");
			// The line count is 20 after a plus press and falls no lower than 1 after more minus
			// presses than there are lines.
			Assert.Equal(20, machine.BetLineCount);
			for (int i = 0; i < 25; i++) machine.gameObject.SendMessage("OnClickBetLineMinus");
			Assert.Equal(1, machine.BetLineCount);

			machine.gameObject.SendMessage("OnClickMaxBet");
			Assert.Equal(bets.Last(), machine.BetMoneyPerLine);
			Assert.Equal(20, machine.BetLineCount);
			// Max bet sets the top table entry on all 20 lines, and MaxBetMoney is their product.
			Assert.Equal((long)bets.Last() * 20, A0.SlotLogic.Instance.MaxBetMoney);
			// SlotGRC takes up the new per-line bet only after frames have run.
			EngineLoop.Run(10);
			Assert.Equal(bets.Last(), A0.SlotGRC.Instance.BetMoneyPerLine);
		}

		[Fact]
		public void D0_spin_on_a_fixed_deck_pays_its_line()
		{
			D0.SlotMachine machine = StartMachine<D0.SlotMachine>("MACHINE-D001");
			Assert.True(EngineLoop.RunUntil(() => machine.State == D0State.SMD0S_Reset, 100));
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Table 1, stops 6,19,16,19,19: line 11 shows three of kind 2.
			D0.SlotGRC.Instance.SendTestSetDeck("16JGJJ");
			machine.gameObject.SendMessage("OnClickSpin");
			// Reaching Spin means the answer has come, so the pay, kind 2 with three symbols, can
			// be checked before the reels stop.
			Assert.True(EngineLoop.RunUntil(() => machine.State == D0State.SMD0S_Spin, 100));
			long pay = (long)Pay(Data("D0"), 2, 3) * machine.BetMoneyPerLine;
			Assert.Equal(pay, D0.SlotLogic.Instance.RewardLine(machine.BetMoneyPerLine));
			Assert.Equal(Balance - bet + pay, D0.SlotGRC.Instance.PlayerMoney);
			Assert.True(EngineLoop.RunUntil(() => machine.State == D0State.SMD0S_Reset, 600));
			Assert.Equal(Balance - bet + pay, Singleton<MyInfo>.Instance.Balance);
		}

		[Fact]
		public void D0_bonus_shot_after_a_paid_line_win_pays_that_win_once()
		{
			D0.SlotMachine machine = StartMachine<D0.SlotMachine>("MACHINE-D001");
			Assert.True(EngineLoop.RunUntil(() => machine.State == D0State.SMD0S_Reset, 100));
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Table 0, stops 25,33,0,2,22: three bonuses and a paying line.
			D0.SlotGRC.Instance.SendTestSetDeck("0PX02M");
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(EngineLoop.RunUntil(() => machine.State == D0State.SMD0S_BonusShot, 100));
			long lineWin = D0.SlotLogic.Instance.RewardLine(machine.BetMoneyPerLine);
			Assert.True(lineWin > 0);
			// The line win is already in SlotGRC's money before the bonus shot begins.
			Assert.Equal(Balance - bet + lineWin, D0.SlotGRC.Instance.PlayerMoney);

			// The shots run out of time and the server picks them: the reward is the line win and the shots' payout (0
			// when every pick is a multiple).
			machine.BonusShot.gameObject.SendMessage("TimeOut");
			Assert.True(EngineLoop.RunUntil(() => D0.SlotGRC.Instance.State == D0State.SMD0S_Spin, 100));
			long reward = D0.SlotGRC.Instance.SpinAccMoney;
			// SpinAccMoney is the whole reward for the spin, so the line win is not added a second
			// time.
			Assert.Equal(Balance - bet + reward, D0.SlotGRC.Instance.PlayerMoney);
		}

		[Fact]
		public void C0_spin_on_a_fixed_deck_pays_its_combination()
		{
			C0.SlotMachine machine = StartMachine<C0.SlotMachine>("MACHINE-C001");
			Assert.True(EngineLoop.RunUntil(() => machine.State == C0State.SMC0S_Reset, 100));
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Table 0, stops 6,5,6: three wilds, the top combination (1000 per line bet).
			C0.SlotGRC.Instance.SendTestSetDeck("0656");
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(EngineLoop.RunUntil(() => machine.State == C0State.SMC0S_Spin, 100));
			// The symbol id 1 on all three reels is the three wilds the deck comment names.
			Assert.Equal(new List<int> { 1, 1, 1 }, C0.SlotLogic.Instance.SpinResultReelSymbols);
			// The top combination's reward of 1000 is written here as a fixed number and is not
			// read from the data.
			Assert.Equal(1000L * machine.BetMoneyPerLine, C0.SlotLogic.Instance.LineReward);
			Assert.Equal(Balance - bet + 1000L * machine.BetMoneyPerLine, C0.SlotGRC.Instance.PlayerMoney);
			Assert.True(EngineLoop.RunUntil(() => machine.State == C0State.SMC0S_Reset, 600));
			Assert.Equal(Balance - bet + 1000L * machine.BetMoneyPerLine, Singleton<MyInfo>.Instance.Balance);
		}

		[Fact]
		public void C0_three_scatters_start_the_free_spins_which_end_and_pay_into_the_balance()
		{
			C0.SlotMachine machine = StartMachine<C0.SlotMachine>("MACHINE-C001");
			Assert.True(EngineLoop.RunUntil(() => machine.State == C0State.SMC0S_Reset, 100));
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Table 0, stops 2,11,0: three scatters, eight free spins.
			C0.SlotGRC.Instance.SendTestSetDeck("02B0");
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(EngineLoop.RunUntil(() => machine.State == C0State.SMC0S_FreeSpin, 300));
			Assert.Equal(8, C0.SlotLogic.Instance.TotalFreeSpinCount);
			// The bonus reels spin to the symbols to collect before the first free spin is asked for.
			Assert.True(EngineLoop.RunUntil(() => machine.State == C0State.SMC0S_Wait, 300));
			// Once the machine waits for the first free spin, the visible cards on the bonus reel
			// must be the symbols to collect, in the same order.
			Assert.Equal(C0.SlotLogic.Instance.SpinResult.SymbolsToCollect, machine.BonusGame.BonusReelPlayer.FindVisibleCards().Select(c => c.Kind));
			// The free spins play out and the round is paid.
			Assert.True(EngineLoop.RunUntil(() => C0.SlotLogic.Instance.SpinResult.FreeSpins.Count == 8 && machine.State == C0State.SMC0S_Reset, 3000));
			// The bet is taken once, and only the free spins' total reward is added to the
			// balance.
			Assert.Equal(Balance - bet + C0.SlotLogic.Instance.FreeSpinsTotalReward, Singleton<MyInfo>.Instance.Balance);
			// At the end of the round SlotGRC and MyInfo agree.
			Assert.Equal(C0.SlotGRC.Instance.PlayerMoney, Singleton<MyInfo>.Instance.Balance);
		}
	}
}
