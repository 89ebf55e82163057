using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using System;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineF0;
using StandIn;
using static Game.Tests.Shell.StartupTests;
using F0 = EVDALIX.Games.F0;
using F0State = EVDALIX.Games.F0.SlotMachineF0State;

namespace Game.Tests.Games
{
	/// <summary>The F0 machine (JellyBear, MACHINE-F001) in local mode: it sits down, resets and spins through its own local server.</summary>
	[Collection("Engine")]
	public class F0Tests
	{
		const long Balance = 1000000;

		/// <summary>The pay table of an event machine's form, by taps: hidden on entry, shown by the game menu's pay-table button, its pages turned and closed.</summary>
		internal static void PayTableOpensFromTheMenu(string machine)
		{
			string payTable = machine + "/payTable";
			Assert.Null(GameObject.Find(payTable));
			Shell.LobbyFormTests.Tap("POPUP.GameMenu/menuButton");
			Shell.LobbyFormTests.Tap("POPUP.GameMenu/menu/payTableButton");
			Assert.NotNull(GameObject.Find(payTable + "/pageRoot/Page0(Clone)"));
			Shell.LobbyFormTests.Tap(payTable + "/rightPage");
			Assert.Null(GameObject.Find(payTable + "/pageRoot/Page0(Clone)"));
			Assert.NotNull(GameObject.Find(payTable + "/pageRoot/Page1(Clone)"));
			Shell.LobbyFormTests.Tap(payTable + "/closeButton");
			Assert.Null(GameObject.Find(payTable));
		}

		[Fact]
		public void F0_local_spin_pays_its_lines_by_the_pay_table()
		{
			F0.SlotMachine machine = EnterLocal<F0.SlotMachine>(NEMOGameSSN.NGSSN_SLOTMACHINE_F0, Balance, m => m.State == F0State.SMF0S_Reset);
			PayTableOpensFromTheMenu("MACHINE-F001/SlotMachineF001");
			Assert.Equal(Balance, machine.PlayerMoney);
			F0.SlotInfo info = F0.SlotInfo.Instance;
			Assert.Equal(50, info.BettingLineCount);
			long bet = info.TotalBettingMoney;

			// A spin with a bonus event: the girl touches a reel, its bonus symbol turns it into a long wild, then the lines pay.
			UnityEngine.Random.InitState(2);
			machine.OnClickSpin();
			Assert.True(EngineLoop.RunUntil(() => machine.State == F0State.SMF0S_Spin, 100));
			Assert.Equal(F0.EventType.LongWild, machine.EventType);

			// Pays by the lines and the pay table of the data file: wild 8 stands in, three or more from the left.
			JObject data = JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "Games", "F0", "SlotInfo.json")));
			List<List<int>> matrix = info.NormSpin.Matrix;
			long expected = 0;
			int lines = 0;
			foreach (JToken line in data["lineRule"])
			{
				int[] row = line["index"].ToObject<int[]>();
				int symbol = matrix[0][row[0]], run = 1;
				while (run < 5 && (symbol == 8 || matrix[run][row[run]] == symbol || matrix[run][row[run]] == 8) && symbol != 9 && symbol != 10)
				{
					if (symbol == 8) symbol = matrix[run][row[run]];
					run++;
				}
				if (run >= 3 && symbol != 9 && symbol != 10) { expected += (int)data["payTable"][symbol]["index"][run - 1] * info.BettingMoneyPerLine; lines++; }
			}
			Assert.Equal(expected, machine.RewardMoney);
			Assert.Equal(lines, info.ResultRank.Count);
			Assert.Equal(Balance - bet + expected, machine.PlayerMoney);
			Assert.Equal(Balance - bet, Singleton<MyInfo>.Instance.Balance);

			// The reels stop one by one, the lines are shown (a big win in the popup, which the player closes) and the machine
			// is ready for the next spin, the win paid into the wallet.
			F0.ResultWin popup = null;
			Func<bool> ready = () => machine.State == F0State.SMF0S_Reset && machine.FreeSpinState == F0.FreeSpinState.None;
			Assert.True(EngineLoop.RunUntil(() => ready() || (popup = UnityEngine.Object.FindObjectOfType<F0.ResultWin>()) != null, 3000));
			if (popup != null) popup.OnClickHide();
			Assert.True(EngineLoop.RunUntil(ready, 3000));
			Assert.False(machine.ReelMain.IsPlay());
			Assert.Equal(Balance - bet + expected, Singleton<MyInfo>.Instance.Balance);

			machine.ExitGame();
			Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == "Lobby", 300));
		}

		[Fact]
		public void Stop_auto_while_not_spinning_runs_the_action_it_is_given()
		{
			EngineLoop.Reset();
			SlotBottomUI bar = new GameObject("bar").AddComponent<SlotBottomUI>();
			int ran = 0;
			bar.SetStopAuto(() => ran++);
			Assert.Equal(1, ran);
		}

		[Fact]
		public void F0_online_spin_the_server_refuses_gives_the_bet_back_and_the_machine_spins_again()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				F0.SlotMachine machine = EnterRoom<F0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_F0, m => m.State == F0State.SMF0S_Reset, out account);
				long before = Singleton<MyInfo>.Instance.Balance, money;
				lock (server.Sync) { money = account.Balance; account.Balance = 0; }

				// The server has no money for the bet and answers the spin with an error.
				machine.OnClickSpin();
				Assert.True(RunUntil(() => machine.State != F0State.SMF0S_SpinWait));
				Assert.Equal(F0State.SMF0S_Reset, machine.State);
				Assert.Equal(before, Singleton<MyInfo>.Instance.Balance);

				lock (server.Sync) account.Balance = money;
				machine.OnClickSpin();
				Assert.True(RunUntil(() => machine.State == F0State.SMF0S_Spin));
			}
			finally
			{
				Leave(server);
			}
		}

		[Fact]
		public void F0_online_three_scatters_start_the_free_spins_the_server_pays()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				F0.SlotMachine machine = EnterRoom<F0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_F0, m => m.State == F0State.SMF0S_Reset, out account);
				lock (server.Sync) Assert.Equal(account.Balance, Singleton<MyInfo>.Instance.Balance);
				long before = Singleton<MyInfo>.Instance.Balance;
				long bet = F0.SlotInfo.Instance.TotalBettingMoney;

				// Reel by reel, four rows each: scatters (9) on reels 0 to 2, nothing else lines up.
				GameNetwork.Send(GameAdlGroupID.GAGID_Test, (uint)EVDALIX.ELTATEC.Test.Test.MsgTag.Set_Deck, new EVDALIX.ELTATEC.Test.Msg_TestSetDeck { Deck = "9012" + "3945" + "6709" + "1234" + "5670" });
				machine.OnClickSpin();
				Assert.True(RunUntil(() => machine.State == F0State.SMF0S_Spin));

				Assert.Equal(F0.FreeSpinState.Start, machine.FreeSpinState);
				Assert.Equal(5, machine.FreeSpinCount);
				Assert.Equal(2, machine.FreeSpinMultiple);
				long free = F0.SlotInfo.Instance.FreeSpins.Sum(s => s.TotalWin) * 2;
				lock (server.Sync) Assert.Equal(before - bet + machine.RewardMoney + free, account.Balance);
				lock (server.Sync) Assert.Equal(account.Balance, machine.PlayerMoney);

				// The reels stop, the scatters pay into the wallet and the free spins play out; after the last one a big total
				// shows in the win popup until the player closes it, then the wallet holds the server's money and the machine
				// is ready for the next spin.
				F0.ResultWin popup = null;
				Func<bool> ready = () => machine.State == F0State.SMF0S_Reset && machine.FreeSpinState == F0.FreeSpinState.None;
				Assert.True(RunUntil(() => ready() || (popup = UnityEngine.Object.FindObjectOfType<F0.ResultWin>()) != null, 90));
				if (popup != null) popup.OnClickHide();
				Assert.True(RunUntil(ready));
				lock (server.Sync) Assert.Equal(account.Balance, Singleton<MyInfo>.Instance.Balance);
				machine.ExitGame();
				Assert.True(RunUntil(() => EngineLoop.ActiveScene == "Lobby"));
			}
			finally
			{
				Leave(server);
			}
		}
	}
}
