/*
 * Runs the A0 and D0 machines against the StandIn game server. xUnit makes a new instance for each
 * test, so the field initializer gives every test a fresh server, and Dispose leaves it
 * afterwards. EnterRoom goes from the lobby into the machine and waits until the given state
 * holds. The server's Account balance is read only under server.Sync, and it changes once the spin
 * is answered. MyInfo, by contrast, receives the win only when the round returns to Reset.
 */
using System;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.Games;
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
	/// <summary>A0 and D0 rooms on the stand-in game server, entered from the lobby the start-up reaches.</summary>
	[Collection("Engine")]
	public class OnlineRoomTests : IDisposable
	{
		readonly GameServer server = StartServer();

		public void Dispose()
		{
			Leave(this.server);
		}

		[Fact]
		public void A0_room_entered_from_the_lobby_sits_down_resets_shows_the_server_balance_pays_a_spin_and_exits_to_the_lobby()
		{
			Account account;
			A0.SlotMachine machine = EnterRoom<A0.SlotMachine>(this.server, NEMOGameSSN.NGSSN_SLOTMACHINE_A0, m => m.State == A0State.SMA0S_Reset, out account);
			long balance;
			lock (this.server.Sync)
				balance = account.Balance;
			// The client's balance on entering the room is the balance the account holds on the
			// server.
			Assert.Equal(balance, Singleton<MyInfo>.Instance.Balance);

			// Table 0, stops 8,8,0,0,13 (the deck goes to the server): line 16 pays four of kind 3.
			A0.SlotGRC.Instance.SendTestSetDeck("08800D");
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(RunUntil(() => machine.State == A0State.SMA0S_Spin));
			long pay = A0.SlotLogic.Instance.RewardLine(machine.BetMoneyPerLine);
			// For the same deck, the local A0 test reads kind 3 with four symbols from the pay
			// table, and here that pay is fixed at 30 per-line bets.
			Assert.Equal(30L * machine.BetMoneyPerLine, pay);
			lock (this.server.Sync)
				Assert.Equal(balance - bet + pay, account.Balance);
			// The reels stop and the win is paid into the balance.
			Assert.True(RunUntil(() => machine.State == A0State.SMA0S_Reset));
			Assert.Equal(balance - bet + pay, Singleton<MyInfo>.Instance.Balance);

			machine.ExitGame();
			Assert.True(RunUntil(() => InLobby() && EngineLoop.ActiveScene == "Lobby"));
			lock (this.server.Sync)
				Assert.Null(account.Room);
		}

		[Fact]
		public void D0_room_spins_only_in_the_spin_state_the_server_gives_and_pays_the_server_balance()
		{
			Account account;
			D0.SlotMachine machine = EnterRoom<D0.SlotMachine>(this.server, NEMOGameSSN.NGSSN_SLOTMACHINE_D0, m => m.State == D0State.SMD0S_Reset, out account);
			long balance;
			lock (this.server.Sync)
				balance = account.Balance;

			// Table 1, stops 6,19,16,19,19: line 11 pays three of kind 2.
			D0.SlotGRC.Instance.SendTestSetDeck("16JGJJ");
			long bet = (long)machine.BetMoneyPerLine * machine.BetLineCount;
			machine.gameObject.SendMessage("OnClickSpin");
			Assert.True(RunUntil(() => machine.State == D0State.SMD0S_Spin));
			long pay = D0.SlotLogic.Instance.RewardLine(machine.BetMoneyPerLine);
			// Only a positive pay is checked here, and the same value must reach both the server
			// balance and MyInfo after Reset.
			Assert.True(pay > 0);
			Assert.True(RunUntil(() => machine.State == D0State.SMD0S_Reset));
			lock (this.server.Sync)
				Assert.Equal(balance - bet + pay, account.Balance);
			Assert.Equal(balance - bet + pay, Singleton<MyInfo>.Instance.Balance);
		}
	}
}
