using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using StandIn;
using StandIn.M4;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// The first I0 game, I004 (SK), against the stand-in game server: a raised bet's free spins, and the system
	/// dialog for a failed M4 call.
	/// </summary>
	[Collection("Engine")]
	public class I004Tests : I0MachineTests
	{
		[Fact]
		public void ARaisedBetSpinThatAwardsFreeSpinsPlaysThemAndPaysTheirWins()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["SAVANAH_KING_96_M4"];
			this.Seed(draws => FreeSpinsWithoutRetrigger(game, draws));
			Account account;
			SKSlotMachine machine = this.Open<SKSlotMachine>(4, out account);
			long bet = machine.TotalBetMoney;
			machine.OnClickBetMoneyPlus();
			Assert.Equal(2 * bet, machine.TotalBetMoney);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.True(PlayFreeSpinsToTheSummary(machine, false));

			Assert.Equal(game.FreeSpinsAwarded, answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<SKFreeSpinProperties>().SpinSummaries.Length);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void AFailedCallNobodyAwaitsShowsTheSystemDialog()
		{
			// The machine's scene without a lobby session: no token, so nothing logs in.
			Game.Tests.Shell.StartupTests.UseGame();
			Game.Tests.Shell.StartupTests.ResetWorld();
			EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL = "http://" + GameServer.Host + ":" + this.server.HttpPort;
			EngineLoop.SceneLoader = name => UnityEngine.Object.Instantiate(Resources.Load("Scenes/" + name, typeof(GameObject)));
			EngineLoop.LoadScene("MACHINE-I004");
			EngineLoop.Run(2);
			GameObject dialog = GameObject.Find("SystemMessage").transform.Find("Dialog").gameObject;
			Assert.False(dialog.activeSelf);

			// The M4 service refuses a balance call from a caller that never logged in.
			JsonRestClient client = EvsaVoClient.Instance.GetComponent<JsonRestClient>();
			client.DoPost("{}", EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL + "/m4/gameservice/balance");

			Assert.True(RunUntil(() => dialog.activeSelf));
			Assert.EndsWith(" -11", dialog.GetComponentInChildren<UILabel>().text);
		}

		[Fact]
		public void TheAutoSpinPopupsCountButtonPlaysThatManySpins()
		{
			// Ten draws with no feature among them, so the auto spins play on their own.
			M4GameDefinition game = M4Games.All["SAVANAH_KING_96_M4"];
			SpinRequest request = new SpinRequest { Bet = 1, Lines = 25 };
			this.Seed(draws => Enumerable.Range(0, 11).All(i => game.Play(request, 25, draws)["bonus"] == null));
			Account account;
			SKSlotMachine machine = this.Open<SKSlotMachine>(4, out account);
			List<SpinResponse> answers = new List<SpinResponse>();
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answers.Add(e.response);
			long before = MyInfo.Instance.Balance;

			Shell.LobbyFormTests.Tap("MACHINE-I004/UI/imBtnAutoSpin");
			Assert.True(GameObject.Find("MACHINE-I004/UI/objAutoSpinPopup").activeSelf);
			Player.PlayerHost.Deliver("MACHINE-I004/UI/objAutoSpinPopup/10");
			Assert.True(RunUntil(() => answers.Count == 10 && State(machine) == SlotMachine.EState.eBet && !machine.ReelPlayer.Reels.IsSpinning(), 60));
			// The count is used up: no eleventh spin, and spin is the player's again.
			RunUntil(() => answers.Count > 10, 3);
			Assert.Equal(10, answers.Count);
			Assert.True(GameObject.Find("MACHINE-I004/UI/imBtnSpin").GetComponent<UIImageButton>().isEnabled);
			Assert.Equal(before - 10 * machine.TotalBetMoney + answers.Sum(a => a.SpinResult.TotalWin), MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answers.Last().CurrentBalance, account.Balance);
		}
	}
}
