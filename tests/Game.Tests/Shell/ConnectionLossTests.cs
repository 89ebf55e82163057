using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using EVDALIX.UI.Lobby;
using Lobby = EVDALIX.UI.Lobby.Lobby;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using A0 = EVDALIX.Games.A0;
using A0State = EVDALIX.ELTATEC.SlotMachineA0.SlotMachineA0State;

namespace Game.Tests.Shell
{
	/// <summary>
	/// The game server lost with the lobby open: the lost-connection popup stays until it is answered,
	/// and each answer does what SessionConnection says.
	/// </summary>
	[Collection("Engine")]
	public class ConnectionLossTests
	{
		/// <summary>Stops the server under the lobby; returns once the lost-connection popup has stayed up for two seconds.</summary>
		static void LoseTheServer(StandIn.GameServer server)
		{
			server.Stop();
			// The text is compared with the localized message, so the check follows whatever
			// language the localization system has loaded.
			string lost = LocalizationSystem.Instance.Localize("POPUP.MESSAGE.ConnectionLost2");
			Assert.True(StartupTests.RunUntil(() => PopupMessage.IsVisible && PopupMessage.Instance.MessageText == lost));
			// A condition that never holds makes RunUntil just run frames for two seconds. A popup
			// that closed itself in that time fails the next assert.
			StartupTests.RunUntil(() => false, 2);
			Assert.True(PopupMessage.IsVisible && PopupMessage.Instance.MessageText == lost, "the popup did not stay");
			Assert.Equal("Lobby", EngineLoop.ActiveScene);
		}

		/// <summary>
		/// Runs half a second of frames after delivering the tap, so whatever the tap starts has
		/// time to happen before the caller checks.
		/// </summary>
		static void Tap(string path)
		{
			Player.PlayerHost.Deliver(path);
			StartupTests.RunUntil(() => false, 0.5);
		}

		/// <summary>The popups shown on their own (registered while shown; not a scene's part) but the start-up's screen border.</summary>
		static string[] Shown()
		{
			// Only popups with no parent transform count, so popups nested in a scene are left
			// out. The result keeps PopupList's order, which the Equal asserts compare against.
			return PopupBaseSystem.Instance.PopupList.Where(p => p.transform.parent == null && !(p is PopupScreenBorder)).Select(p => p.name).ToArray();
		}

		[Fact]
		public void The_back_key_closes_the_top_popup_and_a_lost_connection_closes_the_rest_back_to_Startup()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			// Made up front but started only after the loss, so the finally block always has it to
			// call Leave on.
			StandIn.GameServer back = new StandIn.GameServer();
			try
			{
				StartupTests.EnterLobby(server);
				// Entering the lobby brings up the daily bonus popup. It stays under the menu and
				// must outlast the back key.
				Assert.True(StartupTests.RunUntil(() => PopupDailyBonus.IsVisible));
				Tap("Lobby/menuButton");
				Assert.True(PopupLobbyMenu.IsVisible);
				// A down and then an up make one full key press. Only the top popup, the lobby
				// menu, is expected to close.
				HostInput.Key(KeyCode.Escape, true);
				HostInput.Key(KeyCode.Escape, false);
				Assert.True(StartupTests.RunUntil(() => !PopupLobbyMenu.IsVisible, 2), "the back key left the lobby menu open");
				Assert.Equal(new[] { "POPUP.DailyBonus" }, Shown());

				LoseTheServer(server);
				// The loss leaves the message popup alone: the daily bonus is closed with it.
				Assert.Equal(new[] { "POPUP.Message" }, Shown());

				back.Start(server.KlpPort, server.HttpPort);

				Tap("POPUP.Message/cancel");
				Assert.True(StartupTests.RunUntil(() => Startup.IsActive && GameObject.Find("Startup/retryButton") != null));
				Assert.Empty(Shown());
			}
			finally
			{
				// The restarted server is the one the client may still reach, so Leave goes to it;
				// the lost server only needs stopping.
				StartupTests.Leave(back);
				server.Stop();
			}
		}

		[Fact]
		public void A_lost_connection_answered_play_offline_spins_a_machine_in_local_mode()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			try
			{
				StartupTests.EnterLobby(server);
				LoseTheServer(server);

				// SendMessage calls the popup's OK handler directly instead of delivering a tap;
				// this is the play-offline answer.
				GameObject.Find("POPUP.Message").SendMessage("OnClickOK");

				SlotListViewItem item = null;
				// The lambda both waits for the lobby and captures the A002 list item, which is
				// only there once the list has data.
				Assert.True(StartupTests.RunUntil(() => Lobby.IsActive && (item = Object.FindObjectsOfType<SlotListViewItem>().FirstOrDefault(i => i.Data != null && i.Data.Serial == "A002")) != null));
				Assert.Equal(Session.State.LocalMode, Session.Instance.CurrentState);
				// In local mode the balance shown is the same 100000 that the machine later copies
				// into its PlayerMoney.
				Assert.Equal(100000, Singleton<MyInfo>.Instance.Balance);
				item.OnClick();
				A0.SlotMachine machine = null;
				Assert.True(StartupTests.RunUntil(() => (machine = EVDALIX.Games.GameMain.Instance as A0.SlotMachine) != null && machine.IsEnableSpin));
				Assert.Equal(100000, A0.SlotGRC.Instance.PlayerMoney);

				GameObject.Find("MACHINE-A002/spinButton").SendMessage("OnClick");
				// The long timeout covers a slow spin, and the message reports both states if it
				// never starts.
				Assert.True(StartupTests.RunUntil(() => machine.State == A0State.SMA0S_Spin, 60), "state " + machine.State + ", " + Session.Instance.CurrentState);
				// The money seen once the spin starts must be what MyInfo and the local_balance
				// pref hold after the machine resets, so the offline round is written back to
				// both.
				long money = A0.SlotGRC.Instance.PlayerMoney;
				Assert.True(StartupTests.RunUntil(() => machine.State == A0State.SMA0S_Reset, 60));
				Assert.Equal(money, Singleton<MyInfo>.Instance.Balance);
				Assert.Equal(money.ToString(), EVDALIX.PlayerPrefs.GetString("local_balance"));
			}
			finally
			{
				StartupTests.Leave(server);
			}
		}

		[Fact]
		public void A_lost_connection_answered_reconnect_is_logged_in_again_once_the_server_is_back()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			StandIn.GameServer back = new StandIn.GameServer();
			try
			{
				StartupTests.EnterLobby(server);
				LoseTheServer(server);
				back.Start(server.KlpPort, server.HttpPort);

				// Retry is answered only after back is listening, so the reconnect finds a server.
				GameObject.Find("POPUP.Message").SendMessage("OnClickRetry");

				Assert.True(StartupTests.RunUntil(() => StartupTests.InLobby() && !PopupMessage.IsVisible));
				lock (back.Sync)
					Assert.NotNull(back.AccountFor(Singleton<MyInfo>.Instance.AccessToken).Session);
			}
			finally
			{
				StartupTests.Leave(back);
				server.Stop();
			}
		}
	}
}
