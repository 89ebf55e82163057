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
	/// <summary>I003 (Orion) entered from the lobby against the stand-in: its free spins whose wild stacks slide over their reels.</summary>
	[Collection("Engine")]
	public class I003Tests : I0MachineTests
	{
		[Fact]
		public void FreeSpinsSlideTheirWildStacksOverTheReelsAndPayToTheEnd()
		{
			// A seed whose first draw awards free spins, one of which cuts a wild stack at the top and another at the bottom.
			OrionGame game = (OrionGame)M4Games.All["ORION_M4_V2"];
			this.Seed(draws =>
			{
				if (game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins)
					return false;
				Reel[][] spins = Enumerable.Range(0, game.FreeSpinsAwarded).Select(i => game.WildPositions(game.DrawReels(draws))).ToArray();
				Func<int, bool> slides = row => spins.Any(reels => reels.Any(r => r.Symbols[row].Symbol == OrionGame.Replace && r.Symbols.Any(x => x.Symbol == "WILD")));
				return slides(0) && slides(3) && spins.All(reels => game.CountScatters(reels) < game.ScattersForFreeSpins);
			});
			Account account;
			OrionSlotMachine machine = this.Open<OrionSlotMachine>(3, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			// What the reels show each time their slides have ended.
			List<string[][]> slid = new List<string[][]>();
			((OrionSlotMachineReelPlayer)machine.ReelPlayer).ReelsSlideComplete += (sender, e) => slid.Add(Shown(machine));
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.True(PlayFreeSpinsToTheSummary(machine, true));

			// Each free spin that cuts a wild stack ends with its reels as it pays them: the Replace cells are WILDs.
			OrionFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<OrionFreeSpinProperties>();
			string[][][] expected = free.SpinSummaries.Select(s => s.WildPositions).Where(w => w.Any(r => r.Symbols.Any(x => x.Symbol == OrionGame.Replace)))
				.Select(w => w.Select(r => r.Symbols.Select(x => x.Symbol == OrionGame.Replace ? "WILD" : x.Symbol).ToArray()).ToArray()).ToArray();
			Assert.NotEmpty(expected);
			Assert.Equal(expected, slid.ToArray());
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
