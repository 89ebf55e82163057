/*
 * Plays TOL, machine 19, through one seeded bonus spin by tapping its pick buttons from a RunUntil
 * poll, using the seeded spin's JSON as the answer key. SeedFirstSpin returns that JSON before the
 * machine opens. Each tap's expected prize, label and balance step are read from it, and the final
 * totals are matched against it, the SpinResponse and the server account.
 */
using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I019;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Newtonsoft.Json.Linq;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I019 (TOL) entered from the lobby against the stand-in game server: a spin whose three scatters play the pick
	/// bonus, stage by stage, to the end.
	/// </summary>
	[Collection("Engine")]
	public class I019Tests : I0MachineTests
	{
		[Fact]
		public void ThreeScattersPlayThePickStagesToTheEnd()
		{
			JObject spin = this.SeedFirstSpin(M4Games.All["TOL_M4_V2_RECORDER"], 25, s => s["bonus"] != null);
			Account account;
			TOLSlotMachine machine = this.Open<TOLSlotMachine>(19, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Animator feature = GameObject.Find("Feature").GetComponent<Animator>();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			// The player taps the stage's next pick whenever its picks take taps; each prize is paid as it shows.
			int stage = 0, pick = 0;
			long shown = 0;
			bool summary = false;
			Assert.True(RunUntil(() =>
			{
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				if (summary)
					return !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				if (stage < 3 && feature.GetCurrentAnimatorStateInfo(0).IsName("Stage" + (stage + 1)))
				{
					GameObject button = feature.transform.Find("Stage" + (stage + 1) + "/Pick" + pick).gameObject;
					// A pick whose message is not yet OnFeatureClicked takes no taps, so the poll
					// returns and tries the same pick again later.
					if (button.GetComponent<TOLUIButtonMessage>().functionName != "OnFeatureClicked")
						return false;
					long balance = MyInfo.Instance.Balance;
					button.SendMessage("OnClick");
					// The path goes one nested_bonuses[0] deeper per stage; e.g. stage 2, pick 1
					// reads
					// bonus.bonus_data[0].nested_bonuses[0].nested_bonuses[0].properties.played_bonus_elements[1].prize.
					int prize = (int)spin.SelectToken("bonus.bonus_data[0]" + string.Concat(Enumerable.Repeat(".nested_bonuses[0]", stage)) + ".properties.played_bonus_elements[" + pick + "].prize");
					// A prize shows with group separators; a zero pick reads NEXT in the first two
					// stages and Collect in the last.
					Assert.Equal(prize != 0 ? prize.ToString("N0") : stage < 2 ? "NEXT" : "Collect", button.GetComponentInChildren<UILabel>(true).text);
					Assert.Equal(balance + prize, MyInfo.Instance.Balance);
					shown += prize;
					// A zero prize ends the stage: the pick index returns to 0 and the stage moves
					// on, so three zero picks leave stage at 3.
					pick = prize != 0 ? pick + 1 : 0;
					stage += prize != 0 ? 0 : 1;
				}
				return false;
			}, 120));

			Assert.Equal(3, stage);
			// The prizes seen one tap at a time must add up to the seeded spin's total_bonus_wins.
			Assert.Equal((long)spin["total_bonus_wins"], shown);
			Assert.True(RunUntil(() => feature.GetCurrentAnimatorStateInfo(0).IsName("Idle")));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
