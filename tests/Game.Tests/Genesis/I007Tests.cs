using System;
using System.Linq;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I007;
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
	/// I007 (TW) entered from the lobby against the stand-in: the day pick whose weather plays the free
	/// spins (the pick goes to the M4 service by run_feature).
	/// </summary>
	[Collection("Engine")]
	public class I007Tests : I0MachineTests
	{
		static readonly TWGame TW = (TWGame)M4Games.All["TW_M4_V1_RECORDER"];
		static readonly SpinRequest Request = new SpinRequest { Bet = 1, Lines = 25 };

		/// <summary>The draws of a spin, then (when it offers the day pick) of the day's feature; null without the pick.</summary>
		static JObject Feature(System.Random draws, int day)
		{
			if (TW.Play(Request, 25, draws)["state"] == null)
				return null;
			FeatureRunRequest run = new FeatureRunRequest { FeatureToPlay = new CanPlayFeatureMessage { PlayerChoices = new string[] { "Day" + day } } };
			return TW.RunFeature(run, Request, 25, draws);
		}

		readonly string[][] strips = TW.Strips;
		readonly int retriggerSpins = TW.RetriggerSpins, sunnySpins = TWGame.WeatherSpins["Sunny"];

		public override void Dispose()
		{
			TW.Strips = this.strips;
			TW.RetriggerSpins = this.retriggerSpins;
			TWGame.WeatherSpins["Sunny"] = this.sunnySpins;
			base.Dispose();
		}

		/// <summary>Seeds a first spin that offers the day pick and whose chosen day brings the weather.</summary>
		int SeedFor(string weather, int day, bool retriggered = false)
		{
			return this.Seed(draws =>
			{
				JObject feature = Feature(draws, day);
				if (feature == null)
					return false;
				JObject properties = (JObject)feature["bonus"]["bonus_data"][0]["properties"];
				// No retrigger (a short round) unless asked; snow: a spin that locks two WILDs at once.
				if (properties.SelectTokens("weather.subfeature[0].properties.spin_summaries[*].caused_retrigger").Any(t => (bool)t) != retriggered)
					return false;
				int[] locked = properties.SelectTokens("weather.subfeature[0].properties.spin_summaries[*]").Select(t => t["wilds_this_run"] == null ? 0 : t["wilds_this_run"].SelectTokens("[*].symbols[*].symbol").Count(x => (string)x == "WILD")).ToArray();
				return (string)properties["day" + day] == weather && (weather != "Snow" || locked.Where((n, i) => n - (i > 0 ? locked[i - 1] : 0) >= 2).Any());
			});
		}

		[Theory]
		[InlineData("Sunny", false)]
		[InlineData("Windy", false)]
		[InlineData("Snow", false)]
		[InlineData("Rain", false)]
		[InlineData("Sunny", true)]
		public void TheDayPickedPlaysItsWeathersFreeSpinsToTheEnd(string weather, bool retriggered)
		{
			if (retriggered)
			{
				// A SCATTER on each of the first three reels: every spin retriggers (one spin of one), up to the run's cap.
				TW.Strips = this.strips.Select((strip, r) => r < 3 ? new string[] { "SCATTER", "A", "K" } : strip).ToArray();
				TW.RetriggerSpins = 1;
				TWGame.WeatherSpins["Sunny"] = 1;
			}
			this.SeedFor(weather, 2, retriggered);
			Account account;
			TWSlotMachine machine = this.Open<TWSlotMachine>(7, out account);
			System.Collections.Generic.List<SpinResponse> answers = new System.Collections.Generic.List<SpinResponse>();
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answers.Add(e.response);
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();

			GameObject selector = GameObject.Find("FeatureSelector");
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIntro, 30));
			selector.transform.Find("Day2").SendMessage("OnClick");
			Assert.True(RunUntil(() => selector.transform.Find("BtnNext").gameObject.activeSelf));
			SpinResponse answer = answers.Last();
			TWFreeSpinProperties free = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<TWFreeSpinProperties>();
			free.InitProperties();
			Assert.Equal(weather, free.SelectedWeather);
			selector.transform.Find("BtnNext").SendMessage("OnClick");
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIdle));
			machine.OnClickSpin();

			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool summary = false;
			Assert.True(RunUntil(() =>
			{
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && State(machine) == SlotMachine.EState.eBet;
			}, 120));
			Assert.Equal(2, answers.Count);
			Assert.Equal(before - machine.TotalBetMoney + answers.Sum(a => a.SpinResult.TotalWin), MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void ADayPickLeftOpenIsPlayedOnTheNextEntryAndItsWinCredited()
		{
			int seed = this.SeedFor("Sunny", 0);
			Account account;
			TWSlotMachine machine = this.Open<TWSlotMachine>(7, out account);
			machine.OnClickSpin();
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIntro, 30));
			long left;
			lock (this.server.Sync)
				left = account.Balance;

			// The next entry (a new world) asks for the last spin, plays its open pick on a day of its own and credits it.
			Account again;
			this.Open<TWSlotMachine>(7, out again);
			Assert.Same(account, again);
			long[] wins = Enumerable.Range(0, 5).Select(d => (long)Feature(new System.Random(seed), d)["total_win"]).ToArray();
			lock (this.server.Sync)
				Assert.Contains(account.Balance - left, wins);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
		}

		[Fact]
		public void ATapOnADayTileOnceThePickIsOverLeavesTheMachineSpinning()
		{
			this.SeedFor("Sunny", 2);
			Account account;
			TWSlotMachine machine = this.Open<TWSlotMachine>(7, out account);
			System.Collections.Generic.List<SpinResponse> answers = new System.Collections.Generic.List<SpinResponse>();
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answers.Add(e.response);
			Player.PlayerHost.Deliver("MACHINE-I007/UI/imBtnSpin");
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIntro && GameObject.Find("MACHINE-I007/FeatureSelector/Day2") != null, 30));
			Player.PlayerHost.Deliver("MACHINE-I007/FeatureSelector/Day2");
			Assert.True(RunUntil(() => GameObject.Find("MACHINE-I007/FeatureSelector/BtnNext") != null));
			Player.PlayerHost.Deliver("MACHINE-I007/FeatureSelector/BtnNext");
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIdle));
			Player.PlayerHost.Deliver("MACHINE-I007/UI/imBtnSpin");
			GameObject summary = GameObject.Find("DialogMessage").transform.Find("FreeSpinWinNotify").gameObject;
			bool shown = false;
			Assert.True(RunUntil(() => (shown |= summary.activeSelf) && State(machine) == SlotMachine.EState.eBet, 120));

			// The day tiles went with the pick: a tap on one sends nothing, and the next spin plays and ends as before.
			Player.PlayerHost.Deliver("MACHINE-I007/FeatureSelector/Day0");
			Player.PlayerHost.Deliver("MACHINE-I007/UI/imBtnSpin");
			Assert.True(RunUntil(() => answers.Count == 3 && State(machine) == SlotMachine.EState.eBet && !machine.ReelPlayer.Reels.IsSpinning(), 30));
			Assert.True(GameObject.Find("MACHINE-I007/UI/imBtnSpin").GetComponent<UIImageButton>().isEnabled);
			Assert.Equal(answers.Last().CurrentBalance, MyInfo.Instance.Balance);
		}
	}
}
