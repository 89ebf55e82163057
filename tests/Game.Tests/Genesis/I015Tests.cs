/*
 * Checks I015's wild bonus end to end against the StandIn game server. OpenMachine seeds the
 * service's draws until the first reels that the game definition draws pass a test, then opens
 * machine 15 from the lobby. A spin then runs until the bonus win notice has shown and closed
 * again. The first test records the prize each PIC cell shows during the wait and compares cells,
 * prizes, sum, notice text and balance with the bonus properties in the spin answer. The second
 * test picks reels with no PIC and checks the bomb's prize alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.UI;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I015 (PBD) entered from the lobby against the stand-in game server: the wild's bonus that a WILD on the middle
	/// reel starts: it shoots the PICs on the reels, each showing its prize, or drops its bomb.
	/// </summary>
	[Collection("Engine")]
	public class I015Tests : I0MachineTests
	{
		/// <summary>
		/// The game definition is looked up by its key, and its DrawReels and Wild are what the
		/// reel tests below use.
		/// </summary>
		readonly PBDGame game = (PBDGame)M4Games.All["M4-0058"];

		/// <summary>Opens the machine with the service's draws seeded so that its first reels pass the test.</summary>
		PBDSlotMachine OpenMachine(Func<Reel[], bool> firstReels, out Account account)
		{
			// The seeding condition applies to the reels that the definition draws from the seeded
			// draws, so the machine's first spin lands on reels that pass firstReels.
			this.Seed(draws => firstReels(this.game.DrawReels(draws)));
			return this.Open<PBDSlotMachine>(15, out account);
		}

		bool Bonus(Reel[] reels)
		{
			// Index 2 is the middle of the five reels.
			return reels[2].Symbols.Any(s => s.Symbol == this.game.Wild);
		}

		static int Pics(Reel[] reels)
		{
			// Counts the PIC symbols over every cell of every reel.
			return reels.Sum(r => r.Symbols.Count(s => s.Symbol.StartsWith("PIC")));
		}

		[Fact]
		public void AWildOnTheMiddleReelShootsEachPicShowingItsPrizeAndPaysTheBonus()
		{
			Account account;
			PBDSlotMachine machine = this.OpenMachine(reels => this.Bonus(reels) && Pics(reels) >= 2, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			// Transform.Find reaches inactive children, so the notice can be held before it is
			// ever shown.
			Transform notice = GameObject.Find("DialogMessage").transform.Find("FreeSpinWinNotify");
			// The prize each PIC showed, by its cell (row, reel).
			Dictionary<KeyValuePair<int, int>, long> shown = new Dictionary<KeyValuePair<int, int>, long>();
			string total = null;
			Assert.True(RunUntil(() =>
			{
				// Polling every frame catches each prize while its Num child is active, and the
				// dictionary keeps the value after it hides.
				for (int reel = 0; reel < 5; reel++)
					for (int row = 0; row < 3; row++)
					{
						Transform num = machine.ReelPlayer.Reels.Reels[reel].Symbols[row].transform.Find("Num");
						if (num != null && num.gameObject.activeSelf)
							shown[new KeyValuePair<int, int>(row, reel)] = num.GetComponent<UIMoneySpriteText>().Money;
					}
				if (notice.gameObject.activeSelf)
					total = notice.Find("MessageLabel").GetComponent<UILabel>().text;
				// The wait ends only after the notice text has been read and the notice has closed
				// again.
				return total != null && !notice.gameObject.activeSelf;
			}, 60));

			PBDBonusProperties bonus = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<PBDBonusProperties>();
			List<KeyValuePair<int, int>> pics = new List<KeyValuePair<int, int>>();
			for (int reel = 0; reel < 5; reel++)
				for (int row = 0; row < 3; row++)
					if (bonus.TxReels[reel].Symbols[row].Symbol.StartsWith("PIC"))
						pics.Add(new KeyValuePair<int, int>(row, reel));
			// Both sides are sorted by reel and then by row, so only the set of cells is compared.
			Assert.Equal(pics.OrderBy(p => p.Value).ThenBy(p => p.Key), shown.Keys.OrderBy(p => p.Value).ThenBy(p => p.Key));
			// The list of PICs is built reel by reel and row by row, and the prizes in
			// ZombieHeadPrizes must come in that same order.
			Assert.Equal(bonus.ZombieHeadPrizes.Select(p => (long)p), pics.Select(p => shown[p]));
			Assert.Equal(bonus.TotalZombiePrize, shown.Values.Sum());
			Assert.Equal(bonus.TotalZombiePrize.ToString("N0"), total);
			// The balance is the start minus the total bet, plus the line wins and the bonus
			// prize.
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalLineWins + bonus.TotalZombiePrize, MyInfo.Instance.Balance);
			// After the bonus the bet can be changed again.
			Assert.True(machine.IsEnableChangeBet);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void AWildWithNoPicToShootDropsItsBombAndPaysItsPrize()
		{
			Account account;
			PBDSlotMachine machine = this.OpenMachine(reels => this.Bonus(reels) && Pics(reels) == 0, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform notice = GameObject.Find("DialogMessage").transform.Find("FreeSpinWinNotify");
			string total = null;
			Assert.True(RunUntil(() =>
			{
				if (notice.gameObject.activeSelf)
					total = notice.Find("MessageLabel").GetComponent<UILabel>().text;
				return total != null && !notice.gameObject.activeSelf;
			}, 60));

			PBDBonusProperties bonus = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<PBDBonusProperties>();
			// Even with no PIC to shoot, the bomb pays a prize above zero.
			Assert.True(bonus.TotalZombiePrize > 0);
			Assert.Equal(bonus.TotalZombiePrize.ToString("N0"), total);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalLineWins + bonus.TotalZombiePrize, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
