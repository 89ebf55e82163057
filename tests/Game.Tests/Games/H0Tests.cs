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
using StandIn;
using static Game.Tests.Shell.StartupTests;
using H0 = EVDALIX.Games.H0;
using H0State = EVDALIX.Games.H0.SlotMachineH0State;

namespace Game.Tests.Games
{
	/// <summary>The H0 machine (MACHINE-H001) in local mode: it sits down, resets and spins through its own local server.</summary>
	[Collection("Engine")]
	public class H0Tests
	{
		const long Balance = 1000000;

		/// <summary>
		/// The pay of the line (row 2 of the three reels) by the data file: the first symbol other than a blank or a
		/// wild leads, three alike (wilds count) pay its row, mixed bars the any-bar row, cherries by their count.
		/// </summary>
		static long Pay(JObject data, List<List<int>> matrix, int multiIndex, int betPerLine)
		{
			int lead = 0, alike = 0, cherries = 0;
			bool anyBar = false;
			foreach (int kind in matrix.Select(reel => reel[2]))
			{
				bool bar = kind >= 2 && kind <= 4;
				if (kind == 0) continue;
				if (lead == 0 && kind != 6) lead = kind;
				if (kind == 1) cherries++;
				else if (kind == 6 || kind == lead) alike++;
				else if (bar && lead >= 2 && lead <= 4) { alike++; anyBar = true; }
			}
			if (alike < 3 && cherries == 0) return 0;
			JToken row = anyBar ? data["anyBarPayInfo"] : cherries > 0 ? data["payInfo"][1] : data["payInfo"][lead];
			return (long)(int)row["rewards"][(anyBar || cherries == 0 ? alike : cherries) - 1] * betPerLine * (multiIndex + 1);
		}

		[Fact]
		public void H0_local_spin_pays_its_line_by_the_pay_table()
		{
			H0.SlotMachine machine = EnterLocal<H0.SlotMachine>(NEMOGameSSN.NGSSN_SLOTMACHINE_H0, Balance, m => m.State == H0State.SMH0S_Reset);
			F0Tests.PayTableOpensFromTheMenu("MACHINE-H001/SlotMachineH001");
			H0.SlotInfo info = H0.SlotInfo.Instance;
			long bet = info.TotalBettingMoney;

			machine.OnClickSpin();
			Assert.True(EngineLoop.RunUntil(() => machine.State == H0State.SMH0S_Spin, 100));

			JObject data = JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "Games", "H0", "SlotInfo.json")));
			long expected = Pay(data, info.PaidSpin.MatrixLineWin.Matrix, info.PaidSpin.MultiplierIndex, info.BettingMoneyPerLine);
			Assert.Equal(expected, machine.RewardMoney);
			Assert.Equal(Balance - bet + expected, machine.PlayerMoney);
			Assert.Equal(Balance - bet, Singleton<MyInfo>.Instance.Balance);

			// The reels stop one by one, the lines are shown and the machine is ready for the next spin, the win paid into
			// the wallet.
			Assert.True(EngineLoop.RunUntil(() => machine.State == H0State.SMH0S_Reset, 3000));
			Assert.False(machine.ReelMain.IsPlay());
			Assert.Equal(Balance - bet + expected, Singleton<MyInfo>.Instance.Balance);

			machine.ExitGame();
			Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == "Lobby", 300));
		}

		[Fact]
		public void H0_online_spin_the_server_refuses_gives_the_bet_back_and_the_machine_spins_again()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				H0.SlotMachine machine = EnterRoom<H0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_H0, m => m.State == H0State.SMH0S_Reset, out account);
				long before = Singleton<MyInfo>.Instance.Balance, money;
				lock (server.Sync) { money = account.Balance; account.Balance = 0; }

				// The server has no money for the bet and answers the spin with an error.
				machine.OnClickSpin();
				Assert.True(RunUntil(() => machine.State != H0State.SMH0S_SpinWait));
				Assert.Equal(H0State.SMH0S_Reset, machine.State);
				Assert.Equal(before, Singleton<MyInfo>.Instance.Balance);

				lock (server.Sync) account.Balance = money;
				machine.OnClickSpin();
				Assert.True(RunUntil(() => machine.State == H0State.SMH0S_Spin));
			}
			finally
			{
				Leave(server);
			}
		}

		[Fact]
		public void H0_online_three_sevens_pay_the_line_and_play_the_free_spins_the_server_pays()
		{
			GameServer server = StartServer();
			try
			{
				Account account;
				H0.SlotMachine machine = EnterRoom<H0.SlotMachine>(server, NEMOGameSSN.NGSSN_SLOTMACHINE_H0, m => m.State == H0State.SMH0S_Reset, out account);
				long before = Singleton<MyInfo>.Instance.Balance;
				lock (server.Sync) Assert.Equal(account.Balance, before);
				H0.SlotInfo info = H0.SlotInfo.Instance;
				long bet = info.TotalBettingMoney;

				// The pay line of the three reels: three sevens (5).
				GameNetwork.Send(GameAdlGroupID.GAGID_Test, (uint)EVDALIX.ELTATEC.Test.Test.MsgTag.Set_Deck, new EVDALIX.ELTATEC.Test.Msg_TestSetDeck { Deck = "555" });
				machine.OnClickSpin();
				Assert.True(RunUntil(() => machine.State == H0State.SMH0S_Spin));

				JObject data = JObject.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "Games", "H0", "SlotInfo.json")));
				Assert.Equal(Pay(data, info.PaidSpin.MatrixLineWin.Matrix, info.PaidSpin.MultiplierIndex, info.BettingMoneyPerLine), machine.RewardMoney);
				Assert.True(machine.RewardMoney > 0);
				Assert.Equal(H0.FreeSpinState.Start, machine.FreeSpinState);
				Assert.Equal((int)data["rules"]["freeSpinCount"], machine.FreeSpinCount);
				long free = info.FreeSpins.Sum(s => s.MatrixLineWin.LineWin.Win);
				lock (server.Sync) Assert.Equal(before - bet + machine.RewardMoney + free, account.Balance);
				lock (server.Sync) Assert.Equal(account.Balance, machine.PlayerMoney);

				// The reels stop, the line pays into the wallet and the free spins start.
				long wallet = Singleton<MyInfo>.Instance.Balance, reward = machine.RewardMoney;
				Assert.True(RunUntil(() => machine.FreeSpinState == H0.FreeSpinState.Spin, 60));
				Assert.Equal(wallet + reward, Singleton<MyInfo>.Instance.Balance);

				// Mid free spins the exit asks first: the player says Cancel and stays.
				machine.ExitGame();
				UnityEngine.Object.FindObjectOfType<EVDALIX.Popup.PopupMessage>().SendMessage("OnClickCancel");

				// The free spins (all in the spin answer) play to their end and the wallet takes the server's balance.
				Assert.True(EngineLoop.RunUntil(() => machine.State == H0State.SMH0S_Reset && machine.FreeSpinState == H0.FreeSpinState.None, 3000));
				Assert.Equal(free, machine.FreeSpinReward);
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
