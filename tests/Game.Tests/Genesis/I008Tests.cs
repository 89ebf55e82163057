using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I008;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.Presentation.Symbols;
using StandIn;
using StandIn.M4;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>I008 (Mystic), a 5 by 3 line game whose scatters offer a pick of the picture that plays as a sticky wild in its free spins.</summary>
	[Collection("Engine")]
	public class I008Tests : IDisposable
	{
		readonly GameServer server = new GameServer();

		public I008Tests()
		{
			this.server.Start(0, 0);
			Game.Tests.Shell.StartupTests.UseGame();
			Game.Tests.Shell.StartupTests.ResetWorld();
			EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL = "http://" + GameServer.Host + ":" + this.server.HttpPort;
		}

		public void Dispose()
		{
			Game.Tests.Shell.StartupTests.Leave(this.server);
		}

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

		static void Tap(string path)
		{
			GameObject.Find(path).SendMessage("OnClick");
		}

		/// <summary>Enters the machine from the lobby; once its loading page is done, the player closes the intro panel, and the reels form and show.</summary>
		MysticSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterRoom<MysticSlotMachine>(this.server, EVDALIX.ELTATEC.NEMOGameSSN.NGSSN_SLOTMACHINE_I0, m =>
			{
				GameObject intro = GameObject.Find("IntroPanel");
				if (intro != null && intro.GetComponent<IntroPanel>().OnClosed != null && GameObject.Find("LoadingPage") == null)
					Tap("IntroPanel/BtnClose");
				return m.ReelPlayer.Reels.Initialized && m.ReelPlayer.gameObject.activeInHierarchy;
			}, out account, 8);
		}

		[Fact]
		public void I008OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			// A seed whose first draw holds fewer than three scatters: a plain spin.
			M4GameDefinition game = M4Games.All["MYSTICMONK_M4_V1_RECORDER"];
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(Enumerable.Range(1, 1000).First(s => game.CountScatters(game.DrawReels(new System.Random(s))) < 3));
			Account account;
			MysticSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);
			Assert.Equal(25, machine.BetLineCount);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			Tap("UI/imBtnSpin");
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance));

			for (int reel = 0; reel < 5; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void ThreeScattersOfferThePickWhosePictureLocksAsAWildThroughTheFreeSpins()
		{
			// A seed whose first draw shows three scatters.
			M4GameDefinition game = M4Games.All["MYSTICMONK_M4_V1_RECORDER"];
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(Enumerable.Range(1, 1000).First(s => game.CountScatters(game.DrawReels(new System.Random(s))) >= 3));
			Account account;
			MysticSlotMachine machine = this.OpenMachine(out account);

			System.Collections.Generic.List<SpinResponse> answers = new System.Collections.Generic.List<SpinResponse>();
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answers.Add(e.response);
			long before = MyInfo.Instance.Balance;
			Tap("UI/imBtnSpin");
			// Once the reels have moved out and the pictures wait for a pick, the player picks PIC2.
			Assert.True(RunUntil(() => GameObject.Find("BonusSelector/PIC2/Collider_PIC2").GetComponent<BoxCollider>().enabled, 60));
			Tap("BonusSelector/PIC2/Collider_PIC2");

			Transform dialog = GameObject.Find("DialogMessage").transform;
			Transform reels = GameObject.Find("ReelPlayer/Reels").transform;
			bool intro = false, tapped = false, summary = false;
			int stickiesAtTheEnd = -1;
			Assert.True(RunUntil(() =>
			{
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					Tap("UI/imBtnSpin");
				}
				if (!summary && dialog.Find("FreeSpinWinNotify").gameObject.activeSelf)
				{
					summary = true;
					stickiesAtTheEnd = reels.GetComponentsInChildren<StickyGAFSymbol>().Length;
				}
				return summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, 90));

			Assert.Equal(2, answers.Count);
			MysticFreeSpinProperties free = answers[1].SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<MysticFreeSpinProperties>();
			Assert.All(free.SpinSummaries, spin => Assert.Equal("PIC2", spin.Symbol));
			Assert.Equal("Wild_PIC2", dialog.Find("FreeSpinNotify/SecondWild").GetComponent<UISprite>().spriteName);
			// Each WILD and PIC2 that landed stayed locked on its cell to the last free spin; the base game clears them.
			free.InitProperties();
			Assert.Equal(free.SpinSummaries.SelectMany(spin => spin.lockedSymbols).Select(l => l.Column * 10 + l.Row).Distinct().Count(), stickiesAtTheEnd);
			Assert.Empty(reels.GetComponentsInChildren<StickyGAFSymbol>());
			Assert.Equal(before - machine.TotalBetMoney + answers[0].SpinResult.TotalWin + answers[1].SpinResult.TotalWin, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answers[1].CurrentBalance, account.Balance);
		}
	}
}
