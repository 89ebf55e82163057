using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I014;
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
	/// I014 (BSD) entered from the lobby against the stand-in: the feature pick (run_feature) whose free
	/// spins lock the WILDs and the chosen symbol for the rest of the round.
	/// </summary>
	[Collection("Engine")]
	public class I014Tests : I0MachineTests
	{
		static readonly BSDGame BSD = (BSDGame)M4Games.All["BOOM_SQUAD_V1_RECORDER"];
		static readonly SpinRequest Request = new SpinRequest { Bet = 1, Lines = 50 };

		/// <summary>The draws of a spin, then (when it offers the pick) of the feature on the symbol; null without the pick.</summary>
		static JObject Feature(System.Random draws, string symbol)
		{
			JObject spin = BSD.Play(Request, 50, draws);
			if (spin["state"]["playable_features"] == null)
				return null;
			FeatureRunRequest run = new FeatureRunRequest { FeatureToPlay = new CanPlayFeatureMessage { PlayerChoices = new string[] { "SubSymbolStickyWildBehaviour:" + symbol } } };
			return BSD.RunFeature(run, Request, 50, draws);
		}

		/// <summary>Seeds a first spin that offers the pick and whose round, without a retrigger, locks a few cells on two spins or more.</summary>
		int SeedFor(string symbol)
		{
			return this.Seed(draws =>
			{
				JObject feature = Feature(draws, symbol);
				if (feature == null)
					return false;
				JToken[] spins = feature.SelectTokens("bonus.bonus_data[0].properties.spin_summaries[*]").ToArray();
				int[] locks = spins.Select(t => t.SelectTokens("wilds_this_run[*].symbols[*].symbol").Concat(t.SelectTokens("symbols_to_sub[*].symbols[*].symbol")).Count(x => (string)x == "WILD")).ToArray();
				return spins.All(t => !(bool)t["caused_retrigger"]) && locks.Count(n => n > 0) >= 2 && locks.Sum() <= 5;
			});
		}

		[Fact]
		public void ThePickedSymbolLocksAsWildThroughTheFreeSpinsPlayedToTheEnd()
		{
			this.SeedFor("PIC2");
			Account account;
			BSDSlotMachine machine = this.Open<BSDSlotMachine>(14, out account);
			List<SpinResponse> answers = new List<SpinResponse>();
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answers.Add(e.response);
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();

			// The selector opens once the robot has landed; a tap before that is ignored.
			GameObject pick = GameObject.Find("FeatureSelector").transform.Find("PIC2").gameObject;
			Assert.True(RunUntil(() => { pick.SendMessage("OnClick"); return answers.Count == 2; }, 30));
			Assert.Equal("PIC2", GameObject.Find("DialogMessage").transform.Find("BonusPanel/Disc/Selected").GetComponent<UISprite>().spriteName);
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIdle));
			machine.OnClickSpin();

			// Each spin's locks are added to those before it, and all of them stay until the round ends.
			BSDFreeSpinProperties free = answers[1].SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<BSDFreeSpinProperties>();
			free.InitProperties();
			int locks = free.SpinSummaries.Sum(x => x.lockedSymbols.Count), most = 0;
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool summary = false;
			Assert.True(RunUntil(() =>
			{
				most = Math.Max(most, UnityEngine.Object.FindObjectsOfType<BSDLockedSymbolController>().Length);
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && State(machine) == SlotMachine.EState.eBet;
			}, 120));
			Assert.Equal(locks, most);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<BSDLockedSymbolController>());
			Assert.Equal(2, answers.Count);
			Assert.Equal(before - machine.TotalBetMoney + answers.Sum(a => a.SpinResult.TotalWin), MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answers[1].CurrentBalance, account.Balance);
		}
	
		[Fact]
		public void APickLeftOpenIsPlayedOnTheNextEntryAndItsWinCredited()
		{
			int seed = this.SeedFor("PIC2");
			Account account;
			BSDSlotMachine machine = this.Open<BSDSlotMachine>(14, out account);
			machine.OnClickSpin();
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIntro, 30));
			long left;
			lock (this.server.Sync)
				left = account.Balance;

			// The next entry (a new world) asks for the last spin, plays its open pick on a symbol of its own and credits it.
			Account again;
			this.Open<BSDSlotMachine>(14, out again);
			Assert.Same(account, again);
			long[] wins = new string[] { "PIC1", "PIC2", "PIC3" }.Select(p => (long)Feature(new System.Random(seed), p)["total_win"]).ToArray();
			lock (this.server.Sync)
				Assert.Contains(account.Balance - left, wins);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
		}
	}
}
