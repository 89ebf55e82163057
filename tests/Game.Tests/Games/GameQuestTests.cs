/*
 * Enters the I004 machine on the StandIn game server and spins once, then waits until the spin is
 * answered and the quest popup's first mission label has text. The mission data must then count
 * one spin against the condition the StandIn account sets, and the label must read "1". Leaving in
 * finally resets the server even when an assert fails.
 */
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.Web.Client;
using Game.Tests.Shell;
using UnityEngine;
using Xunit;

namespace Game.Tests.Games
{
	[Collection("Engine")]
	public class GameQuestTests
	{
		[Fact]
		public void The_quest_popup_opens_in_the_room_with_the_spin_count_the_room_sends()
		{
			StandIn.GameServer server = StartupTests.StartServer();
			try
			{
				StandIn.Account account;
				SKSlotMachine machine = StartupTests.EnterI0Machine<SKSlotMachine>(server, 4, out account);
				bool answered = false;
				EvsaVoClient.Instance.spinCompleted += (sender, e) => answered = true;
				machine.OnClickSpin();

				UILabel count = null;
				// The label is assigned inside the predicate so that the asserts below can read it
				// after the wait.
				Assert.True(StartupTests.RunUntil(() => answered && (count = GameObject.Find("Slot.Quest/missions/mission0/progressValue")?.GetComponent<UILabel>()) != null && count.text.Length > 0));
				QuestStepMissionData mission = Singleton<QuestInfo>.Instance.QuestDatas.GetCurrentStep().GetMission(0);
				Assert.Equal(1, mission.CurrentValue);
				Assert.Equal(StandIn.ContentsAccount.QuestCondition(0), mission.ConditionValue);
				Assert.Equal("1", count.text);
			}
			finally
			{
				StartupTests.Leave(server);
			}
		}
	}
}
