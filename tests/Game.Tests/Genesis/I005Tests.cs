using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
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
	/// I005 (LPL) entered from the lobby against the stand-in game server: its scatter feature (a
	/// respin, then free spins with locking wilds) played to the end.
	/// </summary>
	[Collection("Engine")]
	public class I005Tests : I0MachineTests
	{
		[Fact]
		public void TwoScattersRespinTheOtherReelsAndAThirdPlaysTheFreeSpinsToTheEnd()
		{
			// A first spin whose two scatters respin into a third, with a wild that locks in its free spins and no retrigger.
			JObject spin = this.SeedFirstSpin(M4Games.All["LEPR_LEGENDS_V1"], 25, s => s["bonus"] != null && s["bonus"]["bonus_data"].Count() == 1
				&& s.SelectToken("bonus.bonus_data[0].properties.reels_to_respin") != null
				&& s.SelectToken("bonus.bonus_data[0].properties.spin_summaries") != null
				&& s.SelectTokens("bonus.bonus_data[0].properties.spin_summaries[*].new_wilds[*].symbols[*].symbol").Any(w => (string)w == "WILD")
				&& !s.SelectTokens("bonus.bonus_data[0].properties.spin_summaries[*].retrigger_won").Any(r => (bool)r));
			Reel[] respun = spin.SelectToken("bonus.bonus_data[0].properties.respun_reels").ToObject<Reel[]>(M4GameService.Serializer());
			Account account;
			LPLSlotMachine machine = this.Open<LPLSlotMachine>(5, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool summary = false;
			string[,] shown = null;
			Assert.True(RunUntil(() =>
			{
				// The free spins' intro opens on the respun reels.
				if (shown == null && dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					shown = new string[5, 3];
					for (int reel = 0; reel < 5; reel++)
						for (int row = 0; row < 3; row++)
							shown[reel, row] = machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName;
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 90));

			Assert.NotNull(shown);
			for (int reel = 0; reel < 5; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(respun[reel].Symbols[row].Symbol, shown[reel, row]);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void AFreeSpinRetriggerWithoutAWinNoticesTheSpinsItAdds()
		{
			// A first spin of three scatters whose free spins hold a retrigger that pays nothing and locks no new wild.
			this.SeedFirstSpin(M4Games.All["LEPR_LEGENDS_V1"], 25, s => s["bonus"] != null && s["bonus"]["bonus_data"].Count() == 1
				&& s.SelectToken("bonus.bonus_data[0].properties.reels_to_respin") == null
				&& s.SelectTokens("bonus.bonus_data[0].properties.spin_summaries[*]").Any(t => (long)t["spins_won"] > 0 && !t["reel_wins"].Any()
					&& !(bool)t["rainbow_triggered"] && !t.SelectTokens("new_wilds[*].symbols[*].symbol").Any(w => (string)w == "WILD")));
			LPLSlotMachine machine = this.Open<LPLSlotMachine>(5, out _);

			machine.OnClickSpin();
			UILabel message = GameObject.Find("DialogMessage").transform.Find("FreeSpinWinNotify/MessageLabel").GetComponent<UILabel>();
			System.Collections.Generic.List<string> notices = new System.Collections.Generic.List<string>();
			Assert.True(PlayFreeSpinsToTheSummary(machine, true, () =>
			{
				if (message.gameObject.activeInHierarchy && !notices.Contains(message.text))
					notices.Add(message.text);
			}, 120));
			Assert.Contains(notices, n => n.StartsWith("5\n", StringComparison.Ordinal));
		}
	}
}
