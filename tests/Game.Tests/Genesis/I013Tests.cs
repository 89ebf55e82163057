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
	/// I013 (SPW) entered from the lobby against the stand-in game server: a spin whose three wilds play the free
	/// spins, their wilds expanding, to the end.
	/// </summary>
	[Collection("Engine")]
	public class I013Tests : I0MachineTests
	{
		[Fact]
		public void ThreeWildsPlayTheFreeSpinsWithExpandingWildsToTheEnd()
		{
			// A first spin whose wilds give expanding free spins, some of which show a wild.
			JObject spin = this.SeedFirstSpin(M4Games.All["SW_M4_V1"], 25, s => s.SelectTokens("reels[*].symbols[*].symbol").Any(w => (string)w == SPWGame.Expanding)
				&& s.SelectTokens("bonus.bonus_data[0].properties.spin_result[*].expanding_wilds[*]").Any());
			int expanding = spin.SelectTokens("bonus.bonus_data[0].properties.spin_result[*].expanding_wilds").Count(w => w.Any());
			Account account;
			SPWSlotMachine machine = this.Open<SPWSlotMachine>(13, out account);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			int stops = 0, slides = 0;
			machine.ReelPlayer.Reels.SpinComplete += (sender, e) => stops++;
			((SPWSlotMachineReelPlayer)machine.ReelPlayer).OnReelSlideComplete += (sender, e) => slides++;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.True(PlayFreeSpinsToTheSummary(machine, true, null, 120));

			Assert.Equal(1 + (int)spin.SelectToken("bonus.bonus_data[0].properties.total_bonus_spins"), stops);
			Assert.Equal(expanding, slides);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
