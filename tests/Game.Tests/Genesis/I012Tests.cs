using System;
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
	/// <summary>I012 (RDW), a 5 by 4 line game, entered from the lobby against the stand-in game server: its free spins' wild multipliers.</summary>
	[Collection("Engine")]
	public class I012Tests : I0MachineTests
	{
		[Fact]
		public void FreeSpinsShowEachWildsMultiplierAndPayTheirDoubledScatters()
		{
			// A seed whose first draw shows three scatters and whose free spins show a WILD and do not retrigger.
			M4GameDefinition game = M4Games.All["REINDEER_WILDS_M4"];
			this.Seed(draws => FreeSpinsWithoutRetrigger(game, draws, (reels, multipliers) => multipliers.Length > 0));
			Account account;
			RDWSlotMachine machine = this.Open<RDWSlotMachine>(12, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform badges = null;
			System.Collections.Generic.HashSet<string> shown = new System.Collections.Generic.HashSet<string>();
			Assert.True(PlayFreeSpinsToTheSummary(machine, true, () =>
			{
				badges = badges ?? GameObject.Find("ReelPlayer/AnimationSet/ReelAnimation_MultiplierNumber").transform;
				foreach (Transform badge in badges)
					if (badge.gameObject.activeSelf)
						shown.Add(badge.Find("spNum").GetComponent<SpriteRenderer>().sprite.name);
			}));

			RDWFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<RDWFreeSpinProperties>();
			Assert.Equal(game.FreeSpinsAwarded, free.SpinSummaries.Length);
			Assert.Equal(free.SpinSummaries.SelectMany(s => s.WildMultiplers).Select(m => "x" + m).Distinct().OrderBy(n => n), shown.OrderBy(n => n));
			// Each free spin's win holds its scatter prize times its multiplier, which the client applies to the scatter wins.
			foreach (RDWSpinSummary spin in free.SpinSummaries)
				Assert.Equal(spin.TotalWonThisRound, spin.LineWins.Sum(w => w.Prize) + spin.Multiplier * spin.ScatterWins.Sum(w => w.Prize));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
