using System;
using System.Linq;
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
	/// I009 (FG) entered from the lobby against the stand-in game server: free spins whose drawn fruit splits on the
	/// reels.
	/// </summary>
	[Collection("Engine")]
	public class I009Tests : I0MachineTests
	{
		[Fact]
		public void FreeSpinsSplitTheirFruitOnTheReelsAndPayTheSplitLines()
		{
			// A seed whose first draw shows three scatters, whose free spins do not retrigger and whose first one splits
			// a fruit on a paying line (and few lines to show, so it plays quickly).
			FGGame game = (FGGame)M4Games.All["FRUITY_GROOVES_M4_V1"];
			this.Seed(draws =>
			{
				if (game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins)
					return false;
				bool splitWin = false;
				int shown = 0;
				for (int i = 0; i < game.FreeSpinsAwarded; i++)
				{
					Reel[] reels = game.DrawReels(draws);
					PaylineData[] wins = game.LineWins(reels, 1, 50).ToArray();
					game.ScatterWin(reels, 50);
					FGBonusProperties split = game.Split(reels, wins, draws);
					splitWin |= i == 0 && split.SplitPaylines.Any(w => w.LineNumber == 0);
					shown += wins.Length;
					if (game.CountScatters(reels) >= game.ScattersForFreeSpins)
						return false;
				}
				return splitWin && shown <= 6;
			});
			Account account;
			FGSlotMachine machine = this.Open<FGSlotMachine>(9, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			GameObject split = GameObject.Find("ReelPlayer").transform.Find("ReelAnimations").gameObject;
			bool splitShown = false;
			Assert.True(PlayFreeSpinsToTheSummary(machine, false, () => splitShown |= split.GetComponentsInChildren<GAF.Core.GAFMovieClip>().Length > 0));

			Assert.True(splitShown);
			FGFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FGFreeSpinProperties>();
			free.InitProperties();
			Assert.Equal(game.FreeSpinsAwarded, free.SpinSummaries.Length);
			Assert.True(free.SpinSummaries[0].SplittingTriggered);
			// The split hid the symbols under its animations; the reels show them again.
			Assert.All(machine.ReelPlayer.Reels.Reels.SelectMany(r => r.Symbols), s => Assert.True(s.gameObject.activeSelf));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
