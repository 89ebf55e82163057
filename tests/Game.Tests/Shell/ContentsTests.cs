using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Popup;
using EVDALIX.Tools;
using Genesis.M4.Web.Client;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Shell
{
	/// <summary>
	/// The contents server's jobs as the lobby's popups use them: the quest's spin mission and its reward, and the safe box.
	/// </summary>
	[Collection("Engine")]
	public class ContentsTests : Game.Tests.Genesis.I0MachineTests
	{
		/// <summary>
		/// Sends OnClick straight to the child found by path under the popup, without input. A
		/// wrong path makes Find return null and the call throw.
		/// </summary>
		static void Tap(Component popup, string path)
		{
			popup.transform.Find(path).gameObject.SendMessage("OnClick");
		}

		[Fact]
		public void The_paid_spins_of_the_quest_machine_achieve_its_step_whose_reward_the_quest_popup_claims()
		{
			// Spins that award no free spins, so each one is paid.
			M4GameDefinition game = M4Games.All["SAVANAH_KING_96_M4"];
			// The number of spins the first quest step asks for.
			int spins = ContentsAccount.QuestCondition(0);
			// The predicate holds only for draws where every one of those spins shows fewer
			// scatters than free spins need.
			this.Seed(draws => Enumerable.Range(0, spins).All(i => game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins));
			Account account;
			SKSlotMachine machine = this.Open<SKSlotMachine>(4, out account);
			Assert.Equal("I004", ContentsAccount.QuestSlots[0]);
			for (int i = 0; i < spins; i++)
			{
				bool answered = false;
				// Each spin gets its own flag, so it waits on its own answer. Earlier handlers
				// stay subscribed but only set their own flags.
				EvsaVoClient.Instance.spinCompleted += (sender, e) => answered = true;
				machine.OnClickSpin();
				Assert.True(RunUntil(() => answered && State(machine) == SlotMachine.EState.eBet));
			}
			Assert.Equal(spins, Singleton<QuestInfo>.Instance.QuestDatas.GetCurrentStep().GetMission(0).CurrentValue);

			// Back in the lobby the quest's info has the step achieved: the popup's reward button claims it.
			machine.OnKeyUpEscape();
			Assert.True(RunUntil(() => StartupTests.InLobby() && Singleton<QuestInfo>.Instance.QuestDatas.GetCurrentStep().Achieved));
			long before;
			// The balance is read before claiming, so the reward can be checked as a difference.
			lock (this.server.Sync)
				before = account.Balance;
			PopupQuest popup = PopupQuest.Create();
			Assert.True(popup.transform.Find("currentStepInfo/getReward").gameObject.activeInHierarchy);
			Tap(popup, "currentStepInfo/getReward");

			UILabel reward = popup.transform.Find("currentStepInfo/reward").GetComponent<UILabel>();
			// The claim adds 10000 to the balance, and the reward label moves on to 20000 with the
			// next step.
			Assert.True(RunUntil(() => Singleton<MyInfo>.Instance.Balance == before + 10000 && reward.text == "20000"));
			Assert.Equal(1, Singleton<QuestInfo>.Instance.QuestDatas.CurrentStepIndex);
			lock (this.server.Sync)
				Assert.Equal(1, account.Contents.QuestStep);
		}

		[Fact]
		public void The_safe_box_deposits_and_withdraws_chips_between_the_safe_and_the_balance()
		{
			Account account = StartupTests.EnterLobby(this.server);
			long before;
			lock (this.server.Sync)
				before = account.Balance;
			PopupChargeup chargeup = PopupChargeup.Create();
			GameObject safeBoxButton = chargeup.transform.Find("safeBoxButton").gameObject;
			Assert.True(RunUntil(() => CommonTools.GetButtonEnable(safeBoxButton) && CommonTools.HasSafeBox()));
			Tap(chargeup, "safeBoxButton");
			PopupSafeBox box = null;
			Assert.True(RunUntil(() => (box = Object.FindObjectOfType<PopupSafeBox>()) != null && CommonTools.GetButtonEnable(box.transform.Find("keypad/5").gameObject)));

			// One counter serves both answers, so the waits below tell the deposit from the
			// withdraw by reaching 1 and then 2.
			int answers = 0;
			SessionService.Instance.ActionSafeDeposit += (message) => answers++;
			SessionService.Instance.ActionSafeWithdraw += (message) => answers++;
			// Keys 5, 0, 0, 0, 0 enter 50000.
			foreach (string key in new[] { "5", "0", "0", "0", "0" })
				Tap(box, "keypad/" + key);
			Tap(box, "depositButton");
			Assert.True(RunUntil(() => answers == 1));
			Assert.Equal(50000, Singleton<MyInfo>.Instance.Safe.Balance);
			Assert.Equal(before - 50000, Singleton<MyInfo>.Instance.Balance);

			Tap(box, "withdrawTab");
			foreach (string key in new[] { "2", "0", "0", "0", "0" })
				Tap(box, "keypad/" + key);
			Tap(box, "withdrawButton");
			Assert.True(RunUntil(() => answers == 2));
			Assert.Equal(30000, Singleton<MyInfo>.Instance.Safe.Balance);
			Assert.Equal(before - 30000, Singleton<MyInfo>.Instance.Balance);
			// The label shows the safe's balance with a thousands separator.
			Assert.Equal("30,000", box.transform.Find("safeBalance").GetComponent<UILabel>().text);
			lock (this.server.Sync)
			{
				Assert.Equal(30000, account.Contents.SafeBalance);
				Assert.Equal(before - 30000, account.Balance);
			}
		}
	}
}
