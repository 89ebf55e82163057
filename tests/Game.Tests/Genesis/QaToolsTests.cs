using System.Linq;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Game.Tests.Shell;
using UnityEngine;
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
				// The QA panel's cells, column by column: three lions on the middle row.
				string[] gaff = { "A", "LION", "K", "Q", "LION", "J", "TEN", "LION", "NINE", "K", "A", "Q", "J", "TEN", "NINE" };
				UnityEngine.UI.Text[] cells = GameObject.Find("MACHINE-I004/QA").transform.Find("Panel").GetComponentsInChildren<UnityEngine.UI.Text>(true);
				Assert.Equal(gaff.Length, cells.Length);
				for (int i = 0; i < cells.Length; i++)
					cells[i].text = gaff[i];

				SpinResponse answer = null;
				EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
				long before = MyInfo.Instance.Balance;
				GameObject.Find("MACHINE-I004/QA").SendMessage("OnQASpin");
				Assert.True(StartupTests.RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance));

				Assert.Contains(answer.SpinResult.ReelWins, w => w.Symbol == "LION" && w.OfKind == 3);
				for (int reel = 0; reel < 5; reel++)
					for (int row = 0; row < 3; row++)
					{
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
	}
}
