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
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I002 (LL) entered from the lobby against the stand-in game server: its free spins whose PIC symbols
	/// turn into PIC1, and its demo button's free spins.
	/// </summary>
	[Collection("Engine")]
	public class I002Tests : I0MachineTests
	{
		/// <summary>
		/// Runs the free spins from their intro to their summary closed, tapping spin once they wait for it; gives the
		/// reels as each spin left them (the last frame before the next spin started, and the end).
		/// </summary>
		static List<string[][]> PlayFreeSpinsToTheEnd(LLSlotMachine machine)
		{
			Transform dialog = GameObject.Find("DialogMessage").transform;
			List<string[][]> left = new List<string[][]>();
			string[][] last = null;
			UIImageButton spin = GameObject.Find("UI/imBtnSpin").GetComponent<UIImageButton>();
			bool spinning = false, intro = false, tapped = false, summary = false;
			Assert.True(RunUntil(() =>
			{
				bool now = machine.ReelPlayer.Reels.IsSpinning();
				if (now && !spinning && last != null)
					left.Add(last);
				spinning = now;
				if (!now)
					last = Shown(machine);
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf && spin.isEnabled)
				{
					tapped = true;
					spin.SendMessage("OnClick");
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 60));
			Assert.True(intro);
			left.Add(last);
			return left;
		}

		[Fact]
		public void FreeSpinsTurnTheirPicSymbolsIntoPic1AndPayTheTurnedReels()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["WHITE_BUFFALO_M4_GAME1_V1"];
			this.Seed(draws => FreeSpinsWithoutRetrigger(game, draws));
			Account account;
			LLSlotMachine machine = this.Open<LLSlotMachine>(2, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			List<string[][]> left = PlayFreeSpinsToTheEnd(machine);

			// Each free spin leaves its turned reels; the paid spin's reels come first.
			LLSpinSummary[] summaries = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<LLFreeSpinProperties>().SpinSummaries;
			Assert.Equal(game.FreeSpinsAwarded, summaries.Length);
			Assert.Equal(Cells(answer.SpinResult.Reels), left[0]);
			Assert.Equal(summaries.Select(s => Cells(s.TxReels)), left.Skip(1));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void TheDemoButtonSpinsItsSymbolsThenPlaysTheDemoControllersFreeSpins()
		{
			Account account;
			LLSlotMachine machine = this.Open<LLSlotMachine>(2, out account);
			LLDemoController demo = GameObject.Find("Demo").GetComponent<LLDemoController>();
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			GameObject.Find("Demo/FreeSpins").SendMessage("OnClick");
			List<string[][]> left = PlayFreeSpinsToTheEnd(machine);

			// The button's three scatters, then the controller's six free spins, each turning the cells its data turns.
			Assert.Equal(3, left[0].Sum(r => r.Count(s => s == "SCAT")));
			LLSpinSummary[] summaries = demo.GetFreeSpinData().SpinSummaries;
			Assert.Equal(summaries.Length + 1, left.Count);
			for (int i = 0; i < summaries.Length; i++)
				for (int reel = 0; reel < 5; reel++)
					for (int row = 0; row < 3; row++)
						if (summaries[i].Reels[reel].Symbols[row].Symbol != summaries[i].TxReels[reel].Symbols[row].Symbol)
							Assert.Equal(summaries[i].TxReels[reel].Symbols[row].Symbol, left[i + 1][reel][row]);
			// The demo's wins are shown, not paid: the balance ends as the server's.
			Assert.EndsWith("58", GameObject.Find("DialogMessage").transform.Find("FreeSpinWinNotify/MessageLabel").GetComponent<UILabel>().text);
			Assert.Equal(answer.CurrentBalance, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
