using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.Games;
using Newtonsoft.Json.Linq;
using StandIn;
using static Game.Tests.Shell.StartupTests;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Object = UnityEngine.Object;
using B0 = EVDALIX.Games.B0;
using B0State = EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0State;

namespace Game.Tests.Games
{
	/// <summary>
	/// The B0 machine in local mode (its SlotGRC answers): the scene starts, sits down and resets, a spin on a
	/// fixed deck pays by the B0 tables, and its bonuses start and run.
	/// </summary>
	[Collection("Engine")]
	public class B0Tests
	{
		const long Balance = 1000000;

		static B0.SlotMachine Ready()
		{
			EngineLoop.Reset();
			Game.Tests.Shell.StartupTests.UseGame();
			Singleton<MyInfo>.Instance.Balance = Balance;
			EngineLoop.SceneLoader = LoadScene;
			EngineLoop.LoadScene("MACHINE-B001");
			B0.SlotMachine machine = null;
			Assert.True(EngineLoop.RunUntil(() => GameMain.IsActive && (machine = GameMain.Instance as B0.SlotMachine) != null && machine.State == B0State.SMB0S_Reset, 200));
			return machine;
		}

		internal static JObject Data()
		{
			return JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "Games", "B0", "SlotLogic.json")));
		}

		static void Spin(B0.SlotMachine machine, string deck)
		{
			B0.SlotGRC.Instance.SendTestSetDeck(deck);
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(EngineLoop.RunUntil(() => machine.State != B0State.SMB0S_Wait && machine.State != B0State.SMB0S_Reset && machine.State != B0State.SMB0S_Betting, 100));
		}

		[Fact]
		public void B0_spin_on_a_fixed_deck_pays_the_line_the_pay_table_says()
		{
			B0.SlotMachine machine = Ready();
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Table 1, stops 19,39,35,17,1: line 6 shows four of kind 0, nothing else pays.
			Spin(machine, "1JdZH1");

			long pay = (long)Data()["payTable"][0]["rewards"][3] * machine.BetMoneyPerLine;
			B0.SlotLogic logic = B0.SlotLogic.Instance;
			Assert.Equal(1, logic.LineMadeCount());
			Assert.Equal(6, logic.ResultRank[logic.MostRewardLine(machine.BetMoneyPerLine)].line);
			Assert.Equal(pay, logic.RewardLine(machine.BetMoneyPerLine));
			Assert.Equal(Balance - bet + pay, B0.SlotGRC.Instance.PlayerMoney);
			Assert.Equal(B0State.SMB0S_Spin, machine.State);
		}

		[Fact]
		public void B0_three_bonuses_start_the_slicing_bonus_game_which_plays_its_waves_and_returns_to_the_reels()
		{
			B0.SlotMachine machine = Ready();

			// Table 1, stops 24,24,8,22,18: three bonus symbols, no line.
			Spin(machine, "1OO8MI");
			Assert.Equal(B0State.SMB0S_BonusGameStart, machine.State);
			Assert.Equal(3, machine.NumberOfBonusSymbols);
			Assert.Equal(1, machine.NumberOfBonusGames);

			// The bonus game waits for its start button; each wave ends when no item is left to cut.
			Assert.True(EngineLoop.RunUntil(() => machine.BonusGame.gameObject.activeInHierarchy, 300));
			machine.BonusGame.gameObject.SendMessage("OnClickStart");
			Assert.True(EngineLoop.RunUntil(() => machine.State == B0State.SMB0S_Reset, 3000));
			Assert.Equal(5, B0.SlotGRC.Instance.BonusGameStage);
			Assert.False(machine.BonusGame.gameObject.activeSelf);
		}

		[Fact]
		public void B002_aim_point_keeps_no_grade_after_leaving_its_zone_or_a_reset()
		{
			EngineLoop.Reset();
			B0.B002SpecialGameFinishAimPoint aim = new GameObject("AimPoint").AddComponent<B0.B002SpecialGameFinishAimPoint>();
			BoxCollider perfect = new GameObject("Perfect").AddComponent<BoxCollider>();
			aim.gameObject.SendMessage("OnTriggerEnter", perfect);
			aim.gameObject.SendMessage("OnTriggerExit", perfect, SendMessageOptions.DontRequireReceiver);
			Assert.Null(aim.CollisionObjName);
			aim.gameObject.SendMessage("OnTriggerEnter", perfect);
			aim.Reset();
			Assert.Null(aim.CollisionObjName);
		}

		[Fact]
		public void B0_finish_gauge_keeps_no_grade_of_the_last_round_after_a_reset()
		{
			EngineLoop.Reset();
			GameObject go = new GameObject("Gauge");
			go.SetActive(false);
			B0.SlotSpecialGameFinishGauge gauge = go.AddComponent<B0.SlotSpecialGameFinishGauge>();
			typeof(B0.SlotSpecialGameFinishGauge).GetField("movingGauge", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(gauge, go.transform);
			go.SendMessage("OnTriggerEnter", new GameObject("Perfect").AddComponent<BoxCollider>());
			gauge.Reset();
			Assert.Null(gauge.CollisionObjName);
		}
	}

	/// <summary>
	/// A B0 room on the stand-in game server, entered from the lobby: a spin, the slicing bonus game, the free-spin
	/// bonus shot and the special game, paid by the server and shown with the same balance.
	/// </summary>
	[Collection("Engine")]
	public class B0OnlineTests : IDisposable
	{
		readonly GameServer server = StartServer();

		public void Dispose()
		{
			Leave(this.server);
		}

		/// <summary>Frames on the simulated clock, with a little real time for the loopback answers.</summary>
		static bool RunUntil(Func<bool> condition, double seconds = 20)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds) return false;
				EngineLoop.RunFrame();
				Thread.Sleep(1);
			}
			return true;
		}

		long ServerBalance(Account account)
		{
			lock (this.server.Sync) return account.Balance;
		}

		/// <summary>Signs in, enters a B0 room from the lobby and waits for its reset.</summary>
		B0.SlotMachine Enter(out Account account)
		{
			return EnterRoom<B0.SlotMachine>(this.server, NEMOGameSSN.NGSSN_SLOTMACHINE_B0, m => m.State == B0State.SMB0S_Reset, out account);
		}

		[Fact]
		public void B0_room_pays_a_spin_and_its_bonus_game_by_the_server_rules()
		{
			Account account;
			B0.SlotMachine machine = this.Enter(out account);
			long balance = this.ServerBalance(account);
			Assert.Equal(balance, Singleton<MyInfo>.Instance.Balance);
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Table 1, stops 19,39,35,17,1 (the deck goes to the server): line 6 pays four of kind 0.
			B0.SlotGRC.Instance.SendTestSetDeck("1JdZH1");
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(RunUntil(() => machine.State == B0State.SMB0S_Spin));
			long pay = (long)B0Tests.Data()["payTable"][0]["rewards"][3] * machine.BetMoneyPerLine;
			Assert.Equal(pay, B0.SlotLogic.Instance.RewardLine(machine.BetMoneyPerLine));
			Assert.Equal(balance - bet + pay, this.ServerBalance(account));
			Assert.True(RunUntil(() => machine.State == B0State.SMB0S_Reset));
			Assert.Equal(balance - bet + pay, Singleton<MyInfo>.Instance.Balance);
			balance -= bet - pay;

			// Three bonus symbols: the bonus game. Its waves end with nothing cut, so it pays the bet times
			// the starting multiple for three symbols.
			B0.SlotGRC.Instance.SendTestSetDeck("1OO8MI");
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(RunUntil(() => machine.State == B0State.SMB0S_BonusGameStart));
			Assert.True(RunUntil(() => machine.BonusGame.gameObject.activeInHierarchy));
			machine.BonusGame.gameObject.SendMessage("OnClickStart");
			Assert.True(RunUntil(() => machine.State == B0State.SMB0S_Reset, 60));
			long reward = bet * (int)B0Tests.Data()["bonusGameSettings"]["initialMultiple"][2];
			Assert.Equal(reward, machine.BonusGame.RewardBonusGame);
			Assert.Equal(balance - bet + reward, this.ServerBalance(account));
			Assert.Equal(balance - bet + reward, Singleton<MyInfo>.Instance.Balance);
		}

		[Fact]
		public void B0_free_spins_bonus_shot_picks_are_paid_into_the_free_spin_win_and_the_balances_agree()
		{
			Account account;
			B0.SlotMachine machine = this.Enter(out account);
			long before = this.ServerBalance(account);
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Three scatters (table 1, stops 3,15,3,31,25), then the first free spin shows three bonus symbols.
			B0.SlotGRC.Instance.SendTestSetDeck("13F3VP" + "1OO8MI");
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(RunUntil(() => machine.State == B0State.SMB0S_FreeSpinBonusShotStart, 60));
			long accBefore = machine.FreeSpinAccMoney;

			// Three shots (the bonus row of the pay table for three), picked through the machine's GRC.
			int shots = (int)B0Tests.Data()["payTable"][11]["rewards"][2];
			for (int i = 0; i < shots; i++)
			{
				B0.SlotGRC.Instance.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, EVDALIX.ELTATEC.SlotMachineB0.TAGID._BonusShotReq_Tag, i);
				Assert.True(RunUntil(() => i == shots - 1 ? machine.State != B0State.SMB0S_FreeSpinBonusShotStart : machine.BonusShot.gameObject.activeInHierarchy));
			}
			Assert.Equal(accBefore + machine.BonusShotReward, machine.FreeSpinAccMoney);

			// The remaining free spins play by themselves; at their end both sides hold the same balance.
			Assert.True(RunUntil(() =>
			{
				if (machine.State == B0State.SMB0S_FreeSpinBonusShotStart)
				{
					for (int i = 0; i < 9; i++) B0.SlotGRC.Instance.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, EVDALIX.ELTATEC.SlotMachineB0.TAGID._BonusShotReq_Tag, i);
				}
				return machine.State == B0State.SMB0S_Reset;
			}, 120));
			Assert.Equal(this.ServerBalance(account), Singleton<MyInfo>.Instance.Balance);
			Assert.True(this.ServerBalance(account) >= before - bet + machine.BonusShotReward);
		}

		/// <summary>A spin on three bonus symbols (table 1, stops 24,24,8,22,18), up to the start of its game.</summary>
		static void SpinBonus(B0.SlotMachine machine)
		{
			B0.SlotGRC.Instance.SendTestSetDeck("1OO8MI");
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(RunUntil(() => machine.State == B0State.SMB0S_BonusGameStart));
		}

		[Fact]
		public void B0_fourth_bonus_is_the_special_game_which_pays_its_cuts_times_the_finish_multiple()
		{
			Account account;
			B0.SlotMachine machine = this.Enter(out account);
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

			// Three bonus games, each left to end its waves.
			for (int game = 1; game <= 3; game++)
			{
				SpinBonus(machine);
				Assert.Equal(game, machine.NumberOfBonusGames);
				Assert.False(machine.IsRunSpecialGame);
				Assert.True(RunUntil(() => machine.BonusGame.gameObject.activeInHierarchy));
				machine.BonusGame.gameObject.SendMessage("OnClickStart");
				Assert.True(RunUntil(() => machine.State == B0State.SMB0S_Reset, 60));
			}
			long before = this.ServerBalance(account);

			// The fourth: the special game. Its guide closes, the cutting time runs out with no cut, and the finish
			// is stopped off the target (Bad): the bet times the first finish multiple.
			SpinBonus(machine);
			Assert.True(machine.IsRunSpecialGame);
			Assert.True(RunUntil(() => machine.SpecialGame.gameObject.activeInHierarchy, 60));
			machine.SpecialGame.gameObject.SendMessage("OnClickGuidePopupClose");
			B0.SlotSpecialGameFinishTarget target = machine.SpecialGame.GetComponentsInChildren<B0.SlotSpecialGameFinishTarget>(true)[0];
			Assert.True(RunUntil(() => target.gameObject.activeInHierarchy, 60));
			target.OnClickStop();
			Assert.True(RunUntil(() => machine.State == B0State.SMB0S_Reset, 60));
			long reward = bet * (int)B0Tests.Data()["specialGameFinishMultiple"][0];
			Assert.Equal(reward, machine.SpecialGame.RewardSpecialGame);
			Assert.Equal(before - bet + reward, this.ServerBalance(account));
			Assert.Equal(before - bet + reward, Singleton<MyInfo>.Instance.Balance);
			// The next bonus starts the count again.
			Assert.True(RunUntil(() => !machine.IsRunSpecialGame));
		}
	}
}
