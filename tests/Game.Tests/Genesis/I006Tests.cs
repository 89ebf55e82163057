using System;
using System.Linq;
using EVDALIX.DataPool;
using EVDALIX.Tools;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>I006 (JQ): gems collected by its spins, three scatters offering the Cyclops, Hydra and Skeletons bonuses.</summary>
	[Collection("Engine")]
	public class I006Tests : I0MachineTests
	{
		readonly JQGame game = (JQGame)M4Games.All["JASON_V2"];
		readonly int[] freeSpinsByLevel;
		/// <summary>The service's last answer.</summary>
		SpinResponse answer;

		public I006Tests()
		{
			this.freeSpinsByLevel = this.game.FreeSpinsByLevel;
		}

		public override void Dispose()
		{
			this.game.PointsPerShield = 1;
			this.game.FreeSpinsByLevel = this.freeSpinsByLevel;
			this.game.StompChance = this.game.ShieldChance = 0.5;
			base.Dispose();
		}

		JQSlotMachine OpenMachine(out Account account)
		{
			JQSlotMachine machine = this.Open<JQSlotMachine>(6, out account);
			EvsaVoClient.Instance.spinCompleted += (sender, e) => this.answer = e.response;
			return machine;
		}

		Reel[] Spin(System.Random draws)
		{
			Reel[] reels = this.game.DrawReels(draws);
			draws.Next();
			draws.Next();
			return reels;
		}

		bool Triggers(Reel[] reels)
		{
			return this.game.CountScatters(reels) >= this.game.ScattersForFreeSpins;
		}

		static int Shields(Reel[] reels)
		{
			return reels.Sum(r => r.Symbols.Count(s => s.Symbol == JQGame.Shield));
		}

		/// <summary>Opens the machine (after `spins` spins that fill the gem bar when asked), spins the seeded trigger and picks the bonus.</summary>
		JQSlotMachine ChooseBonus(string bonus, out Account account, out SpinResponse trigger, out long before, int spins = 0)
		{
			JQSlotMachine machine = this.OpenMachine(out account);
			for (int i = 0; i < spins; i++)
			{
				machine.OnClickSpin();
				Assert.True(RunUntil(() => machine.IsEnableChangeBet && GameObject.Find("UI/imBtnSpin").GetComponent<UIImageButton>().isEnabled, 30));
			}
			before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			GameObject choice = null;
			Assert.True(RunUntil(() => (choice = GameObject.Find("BonusSelector/" + bonus + "/Button")) != null, 30));
			trigger = this.answer;
			choice.SendMessage("OnClick");
			return machine;
		}

		/// <summary>The bonus's answer is paid: the shown balance and the account's hold the spin's and the bonus's wins.</summary>
		void AssertPaid(JQSlotMachine machine, Account account, SpinResponse trigger, long before)
		{
			Assert.Equal(before - machine.TotalBetMoney + trigger.SpinResult.TotalWin + this.answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(this.answer.CurrentBalance, account.Balance);
		}

		/// <summary>Frames until the bonus summary has shown and closed; the free spins start on a tap, shields are picked as they show.</summary>
		static bool PlayToTheSummary(JQSlotMachine machine, Action each = null)
		{
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, tapped = false, summary = false;
			return RunUntil(() =>
			{
				if (each != null)
					each();
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				// The summary, not a retrigger's notice (its count and a second line).
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf && !dialog.Find("FreeSpinWinNotify/MessageLabel").GetComponent<UILabel>().text.Contains("\n");
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 120);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ASpinsShieldsFillTheGemBarAndTheSpinIsSettled(bool win)
		{
			// A spin that shows shields and no bonus, with a line win or without (its balance set once the gem bar has filled).
			this.Seed(d => { Reel[] reels = this.Spin(d); return Shields(reels) > 1 && !this.Triggers(reels) && this.game.LineWins(reels, 1, 25).Any() == win; });
			Account account;
			JQSlotMachine machine = this.OpenMachine(out account);
			machine.OnClickSpin();
			Transform gems = GameObject.Find("GemBar/Gems").transform;
			Assert.True(RunUntil(() => this.answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == this.answer.CurrentBalance
				&& gems.Cast<Transform>().Count(g => g.gameObject.activeSelf) == Shields(this.answer.SpinResult.Reels), 30));
		}

		[Fact]
		public void TheChosenCyclopsFreeSpinsPlayToTheEndAndPayTheirWins()
		{
			this.Seed(d => this.Triggers(this.Spin(d)));
			Account account;
			SpinResponse trigger;
			long before;
			JQSlotMachine machine = this.ChooseBonus("Cyclops", out account, out trigger, out before);
			Assert.True(PlayToTheSummary(machine));

			FreeSpinProperties free = this.answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FreeSpinProperties>();
			Assert.Equal(this.game.FreeSpinsByLevel[1], free.FreeSpins);
			Assert.Equal(free.SpinSummaries.Sum(s => s.TotalWonThisRound), this.answer.SpinResult.TotalBonusWins);
			this.AssertPaid(machine, account, trigger, before);
		}

		[Fact]
		public void EachCutHydraHeadShowsItsPrizeAndTheirSumIsPaid()
		{
			this.Seed(d => this.Triggers(this.Spin(d)));
			Account account;
			SpinResponse trigger;
			long before;
			JQSlotMachine machine = this.ChooseBonus("Hydra", out account, out trigger, out before);
			Assert.True(RunUntil(() => this.answer != trigger && GameObject.Find("Hydra/Heads/Head1") != null, 30));
			JQHydraBonusProperties hydra = this.answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<JQHydraBonusProperties>();

			// One head after the other, each once the cut before it has played out.
			GameObject instruction = GameObject.Find("Hydra/Instruction");
			for (int head = 1; head <= hydra.PickedItems.Length; head++)
			{
				GameObject.Find("Hydra/Heads/Head" + head + "/Collider").SendMessage("OnClick");
				Assert.True(RunUntil(() => !instruction.activeSelf));
				Assert.True(RunUntil(() => instruction.activeSelf));
				Assert.Equal(CommonTools.MoneyFormat(hydra.PickedItems[head - 1].Prize, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true), GameObject.Find("Hydra/Labels/Label" + head).GetComponent<UILabel>().text);
			}
			Assert.True(PlayToTheSummary(machine));

			Assert.Equal(hydra.PickedItems.Sum(p => p.Prize), this.answer.SpinResult.TotalBonusWins);
			this.AssertPaid(machine, account, trigger, before);
		}

		[Fact]
		public void TheChosenSkeletonsFreeSpinsPlayToTheEndAndPayTheirWins()
		{
			this.Seed(d => this.Triggers(this.Spin(d)));
			Account account;
			SpinResponse trigger;
			long before;
			JQSlotMachine machine = this.ChooseBonus("Skeletons", out account, out trigger, out before);
			Assert.True(PlayToTheSummary(machine));

			FreeSpinProperties free = this.answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FreeSpinProperties>();
			Assert.Equal(free.SpinSummaries.Sum(s => s.TotalWonThisRound), this.answer.SpinResult.TotalBonusWins);
			this.AssertPaid(machine, account, trigger, before);
		}

		/// <summary>A spin whose shields fill the gem bar (30 gems each), then the trigger: its bonus is at level 3 (of 3 free spins).</summary>
		void SeedALevel3Trigger()
		{
			this.game.PointsPerShield = 30;
			this.game.FreeSpinsByLevel = new int[] { 0, 0, 0, 3 };
			this.Seed(d => { Reel[] first = this.Spin(d); return Shields(first) > 0 && !this.Triggers(first) && this.Triggers(this.Spin(d)); });
		}

		[Fact]
		public void AtLevel3TheCyclopsStompsCellsIntoWildsThatPay()
		{
			this.SeedALevel3Trigger();
			this.game.StompChance = 1;
			Account account;
			SpinResponse trigger;
			long before;
			JQSlotMachine machine = this.ChooseBonus("Cyclops", out account, out trigger, out before, 1);
			Assert.True(PlayToTheSummary(machine));

			JQCyclopsLv3FreeSpinSummary[] spins = this.answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<JQCyclopsLv3FreeSpinProperties>().SpinSummaries;
			Assert.All(spins, s => Assert.True(s.SubFeatureTriggered));
			// The reels end on the last spin's stomped cells; its wins are those of the stomped reels.
			JQCyclopsLv3BonusProperties stomp = spins.Last().NestedBonuses[0].Properties.PopulateArtifact<JQCyclopsLv3BonusProperties>();
			Assert.Equal(Cells(stomp.SubstitutedReels), Shown(machine));
			Assert.NotEqual(Cells(spins.Last().Reels), Shown(machine));
			this.AssertPaid(machine, account, trigger, before);
		}

		[Fact]
		public void AtLevel3TheSkeletonsShieldsPickedTurnIntoTheirSymbolOrPayTheirPrize()
		{
			this.SeedALevel3Trigger();
			this.game.ShieldChance = 1;
			Account account;
			SpinResponse trigger;
			long before;
			JQSlotMachine machine = this.ChooseBonus("Skeletons", out account, out trigger, out before, 1);
			int picks = 0;
			Assert.True(PlayToTheSummary(machine, () =>
			{
				GameObject shield = GameObject.Find("ShieldsPanel/0");
				if (shield != null && !machine.IsInvoking("StartShieldTrasition"))
				{
					picks++;
					shield.SendMessage("OnClick");
				}
			}));

			StandardSpinSummary[] spins = this.answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FreeSpinProperties>().SpinSummaries;
			Assert.Equal(spins.Length, picks);
			JQLv3NastedBonusProperties shields = spins.Last().NestedBonuses[0].Properties.PopulateArtifact<JQLv3NastedBonusProperties>();
			// A symbol's shields end as that symbol; a prize's stay blank and show the prize picked.
			Assert.Equal(Cells(shields.SubstitutedReels ?? spins.Last().Reels), Shown(machine));
			if (shields.SubstitutedReels == null)
				Assert.Equal(shields.CreditPrizeWin.ToString(), GameObject.Find("MACHINE-I006").transform.Find("ShieldsPanel/Label0").GetComponent<UILabel>().text);
			this.AssertPaid(machine, account, trigger, before);
		}
	}
}
