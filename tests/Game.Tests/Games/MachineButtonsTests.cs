using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using StandIn;
using static Game.Tests.Shell.StartupTests;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using A0 = EVDALIX.Games.A0;
using A0State = EVDALIX.ELTATEC.SlotMachineA0.SlotMachineA0State;
using D0 = EVDALIX.Games.D0;
using D0State = EVDALIX.ELTATEC.SlotMachineD0.SlotMachineD0State;

namespace Game.Tests.Games
{
	/// <summary>The line-slot machines played by taps on the buttons of the scenes the Player builds.</summary>
	[Collection("Engine")]
	public class MachineButtonsTests
	{
		const long Balance = 1000000;

		/// <summary>A tap, as the Player's input gives it: on an active object whose collider is enabled.</summary>
		static void Tap(string path)
		{
			GameObject button = GameObject.Find(path);
			Assert.True(button != null, path);
			Assert.True(button.GetComponent<Collider>().enabled, path);
			button.SendMessage("OnClick");
		}

		[Fact]
		public void A0_auto_spin_count_tapped_in_its_popup_plays_that_many_spins()
		{
			A0.SlotMachine machine = EnterLocal<A0.SlotMachine>(NEMOGameSSN.NGSSN_SLOTMACHINE_A0, Balance, m => m.State == A0State.SMA0S_Reset);
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;
			// Ten decks, each paying line 16 (four of kind 3, 30 a line bet).
			A0.SlotGRC.Instance.SendTestSetDeck(string.Concat(Enumerable.Repeat("08800D", 10)));
			long each = 30L * machine.BetMoneyPerLine - bet;

			Tap("MACHINE-A001/autoSpinButton");
			Tap("MACHINE-A001/autoSpinPopup/10");
			Assert.Null(GameObject.Find("MACHINE-A001/autoSpinPopup"));
			Assert.True(EngineLoop.RunUntil(() => A0.SlotGRC.Instance.PlayerMoney == Balance + 10 * each && machine.AutoSpinCount == 0 && machine.State == A0State.SMA0S_Reset, 3000));
			// No eleventh spin follows.
			EngineLoop.Run(600);
			Assert.Equal(A0State.SMA0S_Reset, machine.State);
			Assert.Equal(Balance + 10 * each, A0.SlotGRC.Instance.PlayerMoney);
			Assert.Equal(Balance + 10 * each, Singleton<MyInfo>.Instance.Balance);
		}

		[Fact]
		public void A0_bonus_game_picks_tapped_on_its_items_reach_the_room_until_the_game_ends()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				A0.SlotMachine machine = EnterRoom<A0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_A0, m => m.State == A0State.SMA0S_Reset, out account);
				long before;
				lock (server.Sync) before = account.Balance;
				long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;

				// Three bonuses (table 0, stops 1,21,33,31,31) open the bonus game.
				A0.SlotGRC.Instance.SendTestSetDeck("01LXVV");
				Tap("MACHINE-A001/spinButton");
				Assert.True(RunUntil(() => machine.BonusGame.gameObject.activeInHierarchy, 60));

				// Each stage opens (a tap on its map) and takes a pick; a hurdle or the last stage ends the game.
				int picks = 0;
				Assert.True(RunUntil(() =>
				{
					if (machine.State != A0State.SMA0S_BonusGameStart) return machine.State == A0State.SMA0S_Reset;
					string stage = "MACHINE-A001/bonusGame/gameStages" + machine.BonusGame.CurrentGameStageIndex;
					GameObject map = GameObject.Find(stage + "/mapButton");
					if (map != null && map.GetComponent<Collider>().enabled) Tap(stage + "/mapButton");
					if (GameObject.Find(stage + "/gameContainer") == null) return false;
					GameObject item = GameObject.Find(stage + "/gameItems" + picks % 5 + "/itemClose");
					if (item != null && item.GetComponent<Collider>().enabled)
					{
						Tap(stage + "/gameItems" + picks % 5 + "/itemClose");
						picks++;
					}
					return false;
				}, 120));
				Assert.True(picks >= 1);
				Assert.False(machine.BonusGame.gameObject.activeSelf);
				// The room paid the game (at least the bet times its multiple) and the balance shows it.
				lock (server.Sync)
				{
					Assert.True(account.Balance > before - bet);
					Assert.Equal(account.Balance, Singleton<MyInfo>.Instance.Balance);
				}
			}
			finally
			{
				Leave(server);
			}
		}

		/// <summary>The prize a bonus shot's item shows: its money (in money) or its multiple (hundredths, in multiple).</summary>
		static void AddShown(string item, ref long money, ref int multiple)
		{
			string text = GameObject.Find(item + "/moneyLabel").GetComponent<UILabel>().text;
			if (!string.IsNullOrEmpty(text)) money += long.Parse(text.Replace(",", ""));
			else multiple += (int)Math.Round(float.Parse(GameObject.Find(item + "/multipleLabel").GetComponent<UILabel>().text.Substring(1)) * 100);
		}

		[Fact]
		public void D0_bonus_shot_pays_the_total_its_panel_shows()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				D0.SlotMachine machine = EnterRoom<D0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_D0, m => m.State == D0State.SMD0S_Reset, out account);

				// Three bonuses (table 0, stops 25,23,0,3,0): three shots.
				D0.SlotGRC.Instance.SendTestSetDeck("0PN030");
				Tap("MACHINE-D001/spinButton");
				Assert.True(RunUntil(() => machine.State == D0State.SMD0S_BonusShot, 60));
				long before;
				lock (server.Sync) before = account.Balance;
				Assert.True(RunUntil(() => GameObject.Find("MACHINE-D001/bonusShot/rewardItems0/clickButton") != null, 60));
				UILabel total = GameObject.Find("MACHINE-D001/bonusShot/totalRewardLabel").GetComponent<UILabel>();

				// A shot a tap, each once the last one's prize has shown on the panel; after two the panel sums both
				// prizes (the bet plus the money shown, times the whole multiple), and the intro has not played again.
				long money = machine.TotalBetMoney;
				int multiple = 100;
				bool intro = false;
				for (int shot = 0; shot < 3; shot++)
				{
					if (shot == 2) Assert.Equal(money * (multiple / 100), long.Parse(total.text.Replace(",", "")));
					Tap("MACHINE-D001/bonusShot/rewardItems" + shot + "/clickButton");
					float tapped = Time.time;
					Assert.True(RunUntil(() => { intro |= machine.ResultBonus.gameObject.activeSelf; return Time.time > tapped + 5f || machine.State == D0State.SMD0S_Reset; }));
					if (shot < 2) AddShown("MACHINE-D001/bonusShot/rewardItems" + shot, ref money, ref multiple);
				}
				Assert.False(intro);
				Assert.True(RunUntil(() => machine.State == D0State.SMD0S_Reset, 60));
				lock (server.Sync)
				{
					Assert.Equal(before + long.Parse(total.text.Replace(",", "")), account.Balance);
					Assert.Equal(account.Balance, Singleton<MyInfo>.Instance.Balance);
				}
			}
			finally
			{
				Leave(server);
			}
		}

		[Fact]
		public void D0_free_spins_left_when_a_bonus_shot_is_won_go_on_after_it()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				D0.SlotMachine machine = EnterRoom<D0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_D0, m => m.State == D0State.SMD0S_Reset, out account);

				// Three scatters (table 0, stops 31,12,35,3,0): five free spins; the first shows three bonuses (free-spin
				// table 0, stops 23,4,15,0,0), the other four nothing (stops 0); no line pays.
				D0.SlotGRC.Instance.SendTestSetDeck("0VCZ30" + "0N4F00" + string.Concat(Enumerable.Repeat("000000", 4)));
				Tap("MACHINE-D001/spinButton");
				Assert.True(RunUntil(() => machine.State == D0State.SMD0S_BonusShot, 60));
				Assert.Equal(4, machine.FreeSpinCount);
				long before;
				lock (server.Sync) before = account.Balance;
				Assert.True(RunUntil(() => GameObject.Find("MACHINE-D001/bonusShot/totalRewardLabel") != null, 60));
				UILabel total = GameObject.Find("MACHINE-D001/bonusShot/totalRewardLabel").GetComponent<UILabel>();

				// Left alone, the shots are taken; then the four free spins play, and their end pays the bonus with them.
				long bonus = 0;
				Assert.True(RunUntil(() => { bonus = Math.Max(bonus, long.Parse(total.text.Replace(",", ""))); return machine.State == D0State.SMD0S_Reset; }, 120));
				Assert.Equal(0, machine.FreeSpinCount);
				Assert.Equal(bonus, machine.SpinAccMoney);
				lock (server.Sync)
				{
					Assert.Equal(before + machine.SpinAccMoney, account.Balance);
					Assert.Equal(account.Balance, Singleton<MyInfo>.Instance.Balance);
				}
			}
			finally
			{
				Leave(server);
			}
		}

		[Fact]
		public void D0_a_bonus_shot_won_on_the_last_free_spin_ends_the_round()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				D0.SlotMachine machine = EnterRoom<D0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_D0, m => m.State == D0State.SMD0S_Reset, out account);

				// Five free spins as above; the first four show nothing, the last three bonuses.
				D0.SlotGRC.Instance.SendTestSetDeck("0VCZ30" + string.Concat(Enumerable.Repeat("000000", 4)) + "0N4F00");
				Tap("MACHINE-D001/spinButton");
				Assert.True(RunUntil(() => machine.State == D0State.SMD0S_BonusShot && machine.FreeSpinCount == 0, 120));

				// Left alone, the shots are taken; after them the free-spin panel is hidden and the spin panel shown.
				Assert.True(RunUntil(() => machine.State == D0State.SMD0S_Reset && !machine.UIFreeSpin.gameObject.activeSelf, 120));
				Assert.True(machine.UISpin.gameObject.activeSelf);
			}
			finally
			{
				Leave(server);
			}
		}
	}
}
