using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I014;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Newtonsoft.Json.Linq;
using StandIn;
using StandIn.M4;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// I014 (BSD) entered from the lobby against the stand-in: its spins, and the feature pick (run_feature) whose free
	/// spins lock the WILDs and the chosen symbol for the rest of the round.
	/// </summary>
	[Collection("Engine")]
	public class I014Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I014Tests()
		{
			this.server.Start(0, 0);
		}

		public void Dispose()
		{
			Game.Tests.Shell.StartupTests.Leave(this.server);
		}

		static bool RunUntil(Func<bool> condition, double seconds = 20)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds)
					return false;
				EngineLoop.RunFrame();
				System.Threading.Thread.Sleep(1);
			}
			return true;
		}

		static SlotMachine.EState State(SlotMachine machine)
		{
			return (SlotMachine.EState)typeof(SlotMachine).GetProperty("M_State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine);
		}

		[Fact]
		public void I014OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			BSDSlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<BSDSlotMachine>(this.server, 14, out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance));

			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 4; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		static readonly BSDGame BSD = (BSDGame)M4Games.All["BOOM_SQUAD_V1_RECORDER"];
		static readonly SpinRequest Request = new SpinRequest { Bet = 1, Lines = 50 };

		/// <summary>The draws of a seed: a spin, then (when it offers the pick) the feature on the symbol; null without the pick.</summary>
		static JObject Feature(int seed, string symbol)
		{
			System.Random draws = new System.Random(seed);
			JObject spin = BSD.Play(Request, 50, draws);
			if (spin["state"]["playable_features"] == null)
				return null;
			FeatureRunRequest run = new FeatureRunRequest { FeatureToPlay = new CanPlayFeatureMessage { PlayerChoices = new string[] { "SubSymbolStickyWildBehaviour:" + symbol } } };
			return BSD.RunFeature(run, Request, 50, draws);
		}

		/// <summary>A seed whose first spin offers the pick and whose round, without a retrigger, locks a few cells on two spins or more.</summary>
		static int SeedFor(string symbol)
		{
			return Enumerable.Range(1, 100000).First(s =>
			{
				JObject feature = Feature(s, symbol);
				if (feature == null)
					return false;
				JToken[] spins = feature.SelectTokens("bonus.bonus_data[0].properties.spin_summaries[*]").ToArray();
				int[] locks = spins.Select(t => t.SelectTokens("wilds_this_run[*].symbols[*].symbol").Concat(t.SelectTokens("symbols_to_sub[*].symbols[*].symbol")).Count(x => (string)x == "WILD")).ToArray();
				return spins.All(t => !(bool)t["caused_retrigger"]) && locks.Count(n => n > 0) >= 2 && locks.Sum() <= 5;
			});
		}

		static readonly int Seed = SeedFor("PIC2");

		[Fact]
		public void ThePickedSymbolLocksAsWildThroughTheFreeSpinsPlayedToTheEnd()
		{
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(Seed);
			Account account;
			BSDSlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<BSDSlotMachine>(this.server, 14, out account);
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
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(Seed);
			Account account;
			BSDSlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<BSDSlotMachine>(this.server, 14, out account);
			machine.OnClickSpin();
			Assert.True(RunUntil(() => State(machine) == SlotMachine.EState.eFreeSpinIntro, 30));
			long left;
			lock (this.server.Sync)
				left = account.Balance;

			// The next entry (a new world) asks for the last spin, plays its open pick on a symbol of its own and credits it.
			Account again;
			Game.Tests.Shell.StartupTests.EnterI0Machine<BSDSlotMachine>(this.server, 14, out again);
			Assert.Same(account, again);
			long[] wins = new string[] { "PIC1", "PIC2", "PIC3" }.Select(p => (long)Feature(Seed, p)["total_win"]).ToArray();
			lock (this.server.Sync)
				Assert.Contains(account.Balance - left, wins);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
		}
	}
}
