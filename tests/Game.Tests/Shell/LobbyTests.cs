using System.Linq;
using EVDALIX.Games;
using EVDALIX.Games.I0;
using EVDALIX.UI.Lobby;
using Genesis.M4.Web.Client;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Shell
{
	[Collection("Engine")]
	public class LobbyTests
	{
		[Fact]
		public void Tapping_a_slot_of_the_lobby_list_enters_that_machine_logged_in()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			try
			{
				EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL = "http://" + StandIn.GameServer.Host + ":" + server.HttpPort;
				StartupTests.EnterLobby(server);
				SlotListViewItem item = null;
				Assert.True(StartupTests.RunUntil(() => (item = Object.FindObjectsOfType<SlotListViewItem>().FirstOrDefault(i => i.Data != null && i.Data.Serial == "I004")) != null));
				// The item found must be the instantiated clone under the lobby list's grid.
				Assert.Equal(item.gameObject, GameObject.Find("Lobby/SlotList/Panel/Grid/SLOT.I004(Clone)"));

				item.OnClick();

				SKSlotMachine machine = null;
				Assert.True(StartupTests.RunUntil(() => GameMain.IsActive && (machine = GameMain.Instance as SKSlotMachine) != null && machine.ReelPlayer.Reels.Initialized));
				Assert.Equal("MACHINE-I004", EngineLoop.ActiveScene);
				Assert.True(EvsaVoClient.Instance.IsLoggedIn && EvsaVoClient.Instance.Initialized);
			}
			finally
			{
				StartupTests.Leave(server);
			}
		}
	}
}
