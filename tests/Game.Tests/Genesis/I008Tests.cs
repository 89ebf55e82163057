using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I008;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.Presentation.Symbols;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>I008 (Mystic), a 5 by 3 line game whose scatters offer a pick of the picture that plays as a sticky wild in its free spins.</summary>
	[Collection("Engine")]
	public class I008Tests : I0MachineTests
	{
		static void Tap(string path)
		{
			GameObject.Find(path).SendMessage("OnClick");
		}

		[Fact]
		public void ThreeScattersOfferThePickWhosePictureLocksAsAWildThroughTheFreeSpins()
		{
			// A seed whose first draw shows three scatters.
			M4GameDefinition game = M4Games.All["MYSTICMONK_M4_V1_RECORDER"];
			this.Seed(draws => game.CountScatters(game.DrawReels(draws)) >= 3);
			Account account;
			MysticSlotMachine machine = this.Open<MysticSlotMachine>(8, out account);

			System.Collections.Generic.List<SpinResponse> answers = new System.Collections.Generic.List<SpinResponse>();
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answers.Add(e.response);
			long before = MyInfo.Instance.Balance;
			Tap("UI/imBtnSpin");
			// Once the reels have moved out and the pictures wait for a pick, the player picks PIC2.
			Assert.True(RunUntil(() => GameObject.Find("BonusSelector/PIC2/Collider_PIC2").GetComponent<BoxCollider>().enabled, 60));
			Tap("BonusSelector/PIC2/Collider_PIC2");

			Transform dialog = GameObject.Find("DialogMessage").transform;
			Transform reels = GameObject.Find("ReelPlayer/Reels").transform;
			bool intro = false, tapped = false, summary = false;
			int stickiesAtTheEnd = -1;
			Assert.True(RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					Tap("UI/imBtnSpin");
				}
				if (!summary && dialog.Find("FreeSpinWinNotify").gameObject.activeSelf)
				{
					summary = true;
					stickiesAtTheEnd = reels.GetComponentsInChildren<StickyGAFSymbol>().Length;
				}
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 90));

			Assert.Equal(2, answers.Count);
			MysticFreeSpinProperties free = answers[1].SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<MysticFreeSpinProperties>();
			Assert.All(free.SpinSummaries, spin => Assert.Equal("PIC2", spin.Symbol));
			Assert.Equal("Wild_PIC2", dialog.Find("FreeSpinNotify/SecondWild").GetComponent<UISprite>().spriteName);
			// Each WILD and PIC2 that landed stayed locked on its cell to the last free spin; the base game clears them.
			free.InitProperties();
			Assert.Equal(free.SpinSummaries.SelectMany(spin => spin.lockedSymbols).Select(l => l.Column * 10 + l.Row).Distinct().Count(), stickiesAtTheEnd);
			Assert.Empty(reels.GetComponentsInChildren<StickyGAFSymbol>());
			Assert.Equal(before - machine.TotalBetMoney + answers[0].SpinResult.TotalWin + answers[1].SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answers[1].CurrentBalance, account.Balance);
		}
	}
}
