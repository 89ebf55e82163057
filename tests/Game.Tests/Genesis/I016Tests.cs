using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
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
	/// I016 (Bit8) entered from the lobby against the stand-in: its spins, the asteroid cascades and the shield game
	/// whose rounds of intruders play until the shields are gone.
	/// </summary>
	[Collection("Engine")]
	public class I016Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I016Tests()
		{
			this.server.Start(0, 0);
		}

		public void Dispose()
		{
			Game.Tests.Shell.StartupTests.Leave(this.server);
		}

		/// <summary>Frames on the simulated clock, with a little real time for the loopback answers.</summary>
		static bool RunUntil(Func<bool> condition, double seconds = 20)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds)
					return false;
				EngineLoop.RunFrame();
				Thread.Sleep(1);
			}
			return true;
		}

		static SlotMachine.EState State(SlotMachine machine)
		{
			return (SlotMachine.EState)typeof(SlotMachine).GetProperty("M_State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine);
		}

		static readonly M4GameDefinition Bit8 = M4Games.All["M4-0062"];

		/// <summary>The first seed whose first spin (the default bet on 25 lines) answers as the rule wants.</summary>
		static int SeedFor(Func<JObject, bool> rule)
		{
			return Enumerable.Range(1, 100000).First(s => rule(Bit8.Play(new SpinRequest { Bet = 1, Lines = 25 }, 25, new System.Random(s))));
		}

		static SpinResponse SpinTo(Bit8SlotMachine machine, Func<SpinResponse, bool> end, double seconds = 30)
		{
			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => answer != null && end(answer), seconds));
			return answer;
		}

		[Fact]
		public void I016OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(SeedFor(spin => spin["bonus"] == null && (long)spin["total_win"] > 0));
			Account account;
			Bit8SlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<Bit8SlotMachine>(this.server, 16, out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			long before = MyInfo.Instance.Balance;

			SpinResponse answer = SpinTo(machine, a => !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == a.CurrentBalance);
			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void AsteroidsShotInTwoCascadesSlideTheReelsAndPayTheirPrizesAndLines()
		{
			// Two cascades, the first with a line win of its own, and no shield game.
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(SeedFor(spin =>
			{
				JToken cascades = spin.SelectToken("bonus.bonus_data[0].properties.cascade_summaries");
				return cascades != null && cascades.Count() == 2 && cascades[0]["reel_wins"].Any() && spin["bonus"]["bonus_data"].Count() == 1;
			}));
			Account account;
			Bit8SlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<Bit8SlotMachine>(this.server, 16, out account);
			long before = MyInfo.Instance.Balance;

			SpinResponse answer = SpinTo(machine, a => State(machine) == SlotMachine.EState.eBet, 60);
			CascadeSummary last = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<Bit8FeatureProperties>().CascadeSummaries[1];
			for (int reel = 0; reel < last.CascadedReels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(last.CascadedReels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void ThreeScattersOpenTheShieldGameWhoseRoundsPlayUntilTheShieldsAreGone()
		{
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(SeedFor(spin =>
				spin["bonus"] != null && spin["bonus"]["bonus_data"].Count() == 1 && (string)spin["bonus"]["bonus_data"][0]["bonus_type"] == "Pick Feature"
				&& spin["bonus"]["bonus_data"][0]["properties"]["rounds"].Count() >= 2));
			Account account;
			Bit8SlotMachine machine = Game.Tests.Shell.StartupTests.EnterI0Machine<Bit8SlotMachine>(this.server, 16, out account);
			long before = MyInfo.Instance.Balance;
			Transform bonus = GameObject.Find("Bonus").transform;
			Transform guns = bonus.Find("GunSet");
			GameObject ui = GameObject.Find("MACHINE-I016/UI");

			// The machine's UI gives way to the shield game once its intro has shown. The player picks the first round's
			// lanes; the next rounds pick theirs by themselves.
			SpinResponse answer = SpinTo(machine, a => !ui.activeSelf);
			foreach (string gun in new string[] { "Gun2", "Gun4", "Gun5" })
				guns.Find(gun).SendMessage("OnClick");
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool summary = false;
			Assert.True(RunUntil(() =>
			{
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return summary && State(machine) == SlotMachine.EState.eBet;
			}, 120));

			Bit8FeatureProperties shields = answer.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<Bit8FeatureProperties>();
			Assert.Equal(0, shields.Rounds.Last().Attacks.Last().ShieldsRemaining);
			Assert.All(bonus.Find("Shield").GetComponentsInChildren<UISprite>(true), glass => Assert.False(glass.enabled));
			Assert.Equal(shields.Rounds.Sum(r => r.TotalWonThisRound).ToString(), bonus.Find("Score").GetComponent<UILabel>().text);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}
	}
}
