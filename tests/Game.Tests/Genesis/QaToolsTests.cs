/*
 * Drives two in-game QA tools through the Player's delivered taps against a server started per
 * test and left in a finally block. One test fills machine I004's QA panel with a grid of symbols,
 * spins from the panel, and checks that the answer, the reels and both balances follow that grid.
 * The other loads the ServerTester scene, collects the engine's threaded log lines, and checks
 * what each soak test played, measured and initialised.
 */
using System.Collections.Generic;
using System.Linq;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Game.Tests.Shell;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	[Collection("Engine")]
	public class QaToolsTests
	{
		[Fact]
		public void A_gaff_from_the_QA_panel_comes_back_on_the_reels_and_is_paid()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			try
			{
				StandIn.Account account;
				SKSlotMachine machine = StartupTests.EnterI0Machine<SKSlotMachine>(server, 4, out account);
				// The QA panel's cells, column by column: three lions on the middle row, each picked by the Player's taps on
				// its dropdown ("Symbol", then the copies "Symbol(Clone)[n]") and on the option its list shows.
				string[] gaff = { "A", "LION", "K", "Q", "LION", "J", "TEN", "LION", "NINE", "K", "A", "Q", "J", "TEN", "NINE" };
				PlayerHost.Deliver("GUI QA");
				Assert.True(StartupTests.RunUntil(() => GameObject.Find("MACHINE-I004/QA/Panel") != null));
				UnityEngine.UI.Text[] cells = GameObject.Find("MACHINE-I004/QA/Panel").GetComponentsInChildren<UnityEngine.UI.Text>();
				Assert.Equal(gaff.Length, cells.Length);
				// Option indexes for every cell come from the first cell's dropdown, so all cells
				// are taken to list the same symbols in the same order.
				List<UnityEngine.UI.Dropdown.OptionData> options = cells[0].GetComponentInParent<UnityEngine.UI.Dropdown>().options;
				for (int i = 0; i < cells.Length; i++)
				{
					// The first cell is named Symbol and its copies Symbol(Clone)[1] to
					// Symbol(Clone)[14]; e.g. cell 4 is MACHINE-I004/QA/Panel/Symbol(Clone)[4].
					string cell = "MACHINE-I004/QA/Panel/Symbol" + (i == 0 ? "" : "(Clone)[" + i + "]");
					PlayerHost.Deliver(cell);
					Assert.True(StartupTests.RunUntil(() => cells[i].transform.parent.Find("Dropdown List") != null));
					// The item is named by its option index and text; with LION at option 3, the
					// tap would go to that cell's Dropdown List/Item 3: LION.
					PlayerHost.Deliver(cell + "/Dropdown List/Item " + options.FindIndex(o => o.text == gaff[i]) + ": " + gaff[i]);
					// Waiting for the list to close as well as for the text means the next cell's
					// tap never lands while this list is still open.
					Assert.True(StartupTests.RunUntil(() => cells[i].text == gaff[i] && cells[i].transform.parent.Find("Dropdown List") == null));
				}

				SpinResponse answer = null;
				EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
				long before = MyInfo.Instance.Balance;
				PlayerHost.Deliver("MACHINE-I004/QA/Panel/Spin");
				Assert.True(StartupTests.RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance));

				Assert.Contains(answer.SpinResult.ReelWins, w => w.Symbol == "LION" && w.OfKind == 3);
				for (int reel = 0; reel < 5; reel++)
					for (int row = 0; row < 3; row++)
					{
						// The grid runs reel by reel, three rows each, so reel r row w is gaff[r *
						// 3 + w]; e.g. reel 2 row 1 is gaff[7], a LION.
						Assert.Equal(gaff[reel * 3 + row], answer.SpinResult.Reels[reel].Symbols[row].Symbol);
						Assert.Equal(gaff[reel * 3 + row], machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
					}
				Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
				lock (server.Sync)
					Assert.Equal(answer.CurrentBalance, account.Balance);
			}
			finally
			{
				StartupTests.Leave(server);
			}
		}
		[Fact]
		public void The_soak_tester_plays_each_test_on_its_own_game_to_the_end_and_logs_the_RTP_it_measured()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			List<string> log = new List<string>();
			List<string> inits = new List<string>();
			// The threaded log event may fire off the main thread, so every use of the list, here
			// and in Logged, holds a lock on it.
			Application.LogCallback listen = (text, stack, type) => { lock (log) log.Add(text); };
			Application.logMessageReceivedThreaded += listen;
			try
			{
				// The HTTP address is pointed at this test's server before the lobby is entered,
				// so the tester scene's client talks to it.
				EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL = "http://" + StandIn.GameServer.Host + ":" + server.HttpPort;
				StartupTests.EnterLobby(server);
				EngineLoop.LoadScene("ServerTester");
				EvsaVoClient client = null;
				Assert.True(StartupTests.RunUntil(() => (client = GameObject.Find("ServerTester/Client")?.GetComponent<EvsaVoClient>()) != null));
				client.init += (sender, e) => inits.Add(e.response.Game.GenesisId);
				global::Genesis.UnitTests.Server.ServerTest soak = null;
				Assert.True(StartupTests.RunUntil(() => (soak = GameObject.Find("ServerTester/Tests/MirrorMagic")?.GetComponent<global::Genesis.UnitTests.Server.ServerTest>()) != null && soak.IsFinished && Logged(log, "MirrorMagic: 100 spins"), 60));
				lock (log)
				{
					Assert.Equal(soak.NumberOfSpins, log.Count(l => l.StartsWith("MirrorMagic: spin ")));
					// The summary must give the spin count, an RTP with two decimals, and the
					// expected 97%.
					Assert.Matches(@"^MirrorMagic: 100 spins, RTP \d+\.\d\d% \(expected 97%\)$", log.First(l => l.StartsWith("MirrorMagic: 100 spins")));
				}

				// The second test inits and measures its own game.
				Assert.True(StartupTests.RunUntil(() => Logged(log, "Robyn: 100 spins"), 120));
				// One init per soak test, in the order they ran, each for its own game id.
				Assert.Equal(new[] { "MIRROR_MAGIC_M4_V1", "SAVANAH_KING_96_M4" }, inits);
				lock (log)
					Assert.Equal(100, log.Count(l => l.StartsWith("Robyn: spin ")));
			}
			finally
			{
				// Unsubscribed in finally so later tests stop adding to this list.
				Application.logMessageReceivedThreaded -= listen;
				StartupTests.Leave(server);
			}
		}

		static bool Logged(List<string> log, string start)
		{
			lock (log) return log.Any(l => l.StartsWith(start));
		}
	}
}
