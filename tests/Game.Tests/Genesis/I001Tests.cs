using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.Presentation.Symbols.Flexible;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>I001 (MM) entered from the lobby against the stand-in: its free spins in the mirror look.</summary>
	[Collection("Engine")]
	public class I001Tests : I0MachineTests
	{
		/// <summary>The look (base or bonus) of each mirror symbol on the reels, by its static sprite.</summary>
		static string[] MirrorLooks(MMSlotMachine machine)
		{
			return machine.ReelPlayer.Reels.Reels.SelectMany(r => r.Symbols).OfType<MMSymbol>().Where(s => s.isMirror())
				.Select(s => s.transform.Find("Static").GetComponent<SpriteRenderer>().sprite.name.Split('.')[1]).Distinct().ToArray();
		}

		[Fact]
		public void FreeSpinsTurnTheMirrorsToTheirBonusLookPlayToTheEndAndTurnThemBack()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["MIRROR_MAGIC_M4_V1"];
			this.Seed(draws => FreeSpinsWithoutRetrigger(game, draws));
			Account account;
			MMSlotMachine machine = this.Open<MMSlotMachine>(1, out account);
			Assert.Equal(new[] { "Base" }, MirrorLooks(machine));

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Transform dialog = GameObject.Find("DialogMessage").transform;
			SpriteRenderer logo = GameObject.Find("ReelPlayer/Reels/Logo").GetComponent<SpriteRenderer>();
			bool bonusLook = true, bonusLogo = false, intro = false, summary = false, spinning = false;
			int freeSpins = 0;
			Assert.True(RunUntil(() =>
			{
				// Each free spin, once its reels stop, shows every mirror in the bonus look.
				if (spinning && !machine.ReelPlayer.Reels.IsSpinning() && intro && !summary)
				{
					bonusLook &= MirrorLooks(machine).All(l => l == "Bonus");
					freeSpins++;
				}
				spinning = machine.ReelPlayer.Reels.IsSpinning();
				bonusLogo |= logo.sprite.name == "Logo.Gold";
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && machine.IsEnableChangeBet && logo.sprite.name == "Logo.Silver";
			}, 60));

			Assert.Equal(game.FreeSpinsAwarded, freeSpins);
			Assert.True(bonusLook && bonusLogo);
			Assert.Equal(new[] { "Base" }, MirrorLooks(machine));
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
