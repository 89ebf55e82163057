/*
 * Enters the I004 machine on the StandIn game server and delivers a typed "GUI QA" input, which
 * clicks the IMGUI button by its text, so the QA panel exists after one frame. The finally block
 * leaves the server even when an assert fails.
 */
using Game.Tests.Shell;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace EngineTests
{
	[Collection("Engine")]
	public class InputTests
	{
		[Fact]
		public void A_typed_IMGUI_button_opens_the_QA_panel()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			try
			{
				StartupTests.EnterI0Machine<EVDALIX.Games.I0.SKSlotMachine>(server, 4, out StandIn.Account account);
				Assert.Null(GameObject.Find("MACHINE-I004/QA/Panel"));

				// QAPanel.OnGUI's button "QA", clicked by its text.
				PlayerHost.Deliver("GUI QA");
				EngineLoop.RunFrame();
				Assert.NotNull(GameObject.Find("MACHINE-I004/QA/Panel"));
			}
			finally
			{
				StartupTests.Leave(server);
			}
		}
	}
}
