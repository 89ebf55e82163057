using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Test;
using EVDALIX.Games;
using EVDALIX.Games.G0;
using Newtonsoft.Json.Linq;
using StandIn;
using static Game.Tests.Shell.StartupTests;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using G0State = EVDALIX.ELTATEC.SlotMachineG0.SlotMachineG0State;

namespace Game.Tests.Games
{
	/// <summary>
	/// The G0 machine (G001, G002): spins on a fixed deck pay by its tables with the wild standing in, and
	/// five bonuses start the variant's pick game, which plays to its end and pays loot times multiplier;
	/// in local mode (its SlotGRC answers) and in a room of the stand-in game server.
	/// </summary>
	[Collection("Engine")]
	public class G0Tests
	{
		const long Balance = 1000000;

		// Table 1, stops 25,6,3,15,0: line 17 shows 3,3,wild,3 then another kind: four of kind 3.
		const string WildLineDeck = "1P63F0";
		// Table 0, stop 3 on every reel: a bonus on each reel's top row.
		const string BonusDeck = "033333";

		static JObject Data()
		{
			return JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "Games", "G0", "SlotLogic.json")));
		}

		static int Pay(int kind, int count)
		{
			return (int)Data()["payTable"][kind]["rewards"][count - 1];
		}

		static SlotMachine StartLocal(string scene)
		{
			EngineLoop.Reset();
			Game.Tests.Shell.StartupTests.UseGame();
			Singleton<MyInfo>.Instance.Balance = Balance;
			EngineLoop.SceneLoader = LoadScene;
			EngineLoop.LoadScene(scene);
			SlotMachine machine = null;
			Assert.True(EngineLoop.RunUntil(() => (machine = GameMain.Instance as SlotMachine) != null && machine.State == G0State.SMG0S_Reset, 100));
			return machine;
		}

		/// <summary>Spins on a fixed deck once the last round has ended, until the answer's state.</summary>
		static void Spin(SlotMachine machine, string deck, Func<Func<bool>, bool> run)
		{
			Assert.True(run(() => machine.State == G0State.SMG0S_Reset));
			SlotGRC.Instance.SendToGRC(GameAdlGroupID.GAGID_Test, (uint)Test.MsgTag.Set_Deck, new Msg_TestSetDeck { Deck = deck });
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(run(() => machine.State != G0State.SMG0S_Wait && machine.State != G0State.SMG0S_Reset && machine.State != G0State.SMG0S_Betting));
		}

		/// <summary>Picks tiles as the player would, each time the bonus game lets them pick, until the game ends.</summary>
		static void PlayBonusGame(SlotMachine machine, Func<Func<bool>, bool> run)
		{
			SlotBonusGame game = machine.BonusGame;
			Assert.True(run(() => game.ActiveGroup != null && game.gameObject.activeInHierarchy));
			for (int picks = 0; machine.State == G0State.SMG0S_BonusGameStart; picks++)
			{
				Assert.True(picks < 40);
				Assert.True(run(() => game.Interactive || machine.State != G0State.SMG0S_BonusGameStart));
				if (machine.State != G0State.SMG0S_BonusGameStart) break;
				game.gameObject.SendMessage("OnPick", game.ActiveGroup.GetRandomItem().gameObject);
				Assert.True(run(() => !game.Interactive || machine.State != G0State.SMG0S_BonusGameStart));
			}
			Assert.Equal(G0State.SMG0S_BonusGameResult, machine.State);
		}

		static bool RunLocal(Func<bool> condition)
		{
			return EngineLoop.RunUntil(condition, 3000);
		}

		[Fact]
		public void G001_spin_on_a_fixed_deck_pays_the_line_the_wild_makes()
		{
			SlotMachine machine = StartLocal("MACHINE-G001");
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			Spin(machine, WildLineDeck, RunLocal);

			SlotLogic logic = SlotLogic.Instance;
			Assert.Equal(G0State.SMG0S_Spin, machine.State);
			Assert.Equal(1, logic.LineMadeCount());
			SlotLogic.RankInfo rank = logic.ResultRank[logic.MostRewardLine(machine.BetMoneyPerLine)];
			Assert.Equal(17, rank.line);
			Assert.Equal(4, rank.count);
			Assert.Equal(3, rank.card);
			Assert.True(rank.wild);
			long pay = (long)Pay(3, 4) * machine.BetMoneyPerLine;
			Assert.Equal(pay, logic.RewardLine(machine.BetMoneyPerLine));
			Assert.Equal(Balance - bet + pay, SlotGRC.Instance.PlayerMoney);
		}

		[Fact]
		public void G001_spin_the_local_server_refuses_resets_the_machine_with_the_reels_stopped()
		{
			SlotMachine machine = StartLocal("MACHINE-G001");
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// The local server's money is short of the bet, though the wallet shows enough: it answers the spin with an error.
			SlotGRC.Instance.PlayerMoney = bet - 1;
			machine.gameObject.SendMessage("OnClickSpin");

			Assert.True(RunLocal(() => machine.State == G0State.SMG0S_Reset && !machine.ReelPlayer.IsPlayReels()));
			Assert.True(machine.IsEnableSpin);
			Assert.Equal(bet - 1, Singleton<MyInfo>.Instance.Balance);
		}

		[Fact]
		public void G002_five_bonuses_start_the_pick_game_which_pays_its_loot_times_its_multiplier()
		{
			SlotMachine machine = StartLocal("MACHINE-G002");
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			Spin(machine, BonusDeck, RunLocal);

			Assert.True(SlotLogic.Instance.IsMadeBonus());
			Assert.Equal(G0State.SMG0S_BonusGameStart, machine.State);
			Assert.Equal(bet, SlotGRC.Instance.BonusGameAccLoot);
			Assert.Equal(Pay(SlotSymbol.SLOT_SYMBOL_BONUS, 5), SlotGRC.Instance.BonusGameAccMultiplier);

			PlayBonusGame(machine, RunLocal);

			SlotGRC grc = SlotGRC.Instance;
			Assert.True(grc.BonusGameAccLoot >= bet);
			Assert.Equal(Balance - bet + grc.BonusGameAccLoot * grc.BonusGameAccMultiplier, grc.PlayerMoney);
			foreach (EVDALIX.ELTATEC.SlotMachineG0.SlotMachineG0_BonusItem item in grc.BonusGameTable)
				Assert.NotEqual((int)SlotLogic.BonusType.HIDDEN, item.Type);
		}

		[Fact]
		public void G001_room_of_the_stand_in_server_pays_a_wild_line_and_its_pick_game()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				SlotMachine machine = EnterRoom<SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_G0, m => m.State == G0State.SMG0S_Reset, out account);
				Assert.False(SlotGRC.Instance.UseLocalServer);
				long balance;
				lock (server.Sync)
					balance = account.Balance;
				Assert.Equal(balance, Singleton<MyInfo>.Instance.Balance);
				long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

				Spin(machine, WildLineDeck, RunOnline);
				long pay = (long)Pay(3, 4) * machine.BetMoneyPerLine;
				Assert.Equal(pay, SlotLogic.Instance.RewardLine(machine.BetMoneyPerLine));
				lock (server.Sync)
					Assert.Equal(balance - bet + pay, account.Balance);
				balance += pay - bet;

				Spin(machine, BonusDeck, RunOnline);
				Assert.Equal(G0State.SMG0S_BonusGameStart, machine.State);
				PlayBonusGame(machine, RunOnline);
				long loot = machine.BonusGame.AccumulatedLoot, multiplier = machine.BonusGame.AccumulatedMultiplier;
				Assert.True(loot >= bet && multiplier >= Pay(SlotSymbol.SLOT_SYMBOL_BONUS, 5));
				lock (server.Sync)
					Assert.Equal(balance - bet + loot * multiplier, account.Balance);
			}
			finally
			{
				Leave(server);
			}
		}

		/// <summary>Frames on the simulated clock, with a little real time for the loopback answers.</summary>
		static bool RunOnline(Func<bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > 30) return false;
				EngineLoop.RunFrame();
				Thread.Sleep(5);
			}
			return true;
		}
	}
}
