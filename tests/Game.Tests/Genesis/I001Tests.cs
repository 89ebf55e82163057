using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.Presentation.Symbols.Flexible;
using StandIn;
using StandIn.M4;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests.Genesis
{
	/// <summary>I001 (MM) entered from the lobby against the stand-in: its spins, and its free spins in the mirror look.</summary>
	[Collection("Engine")]
	public class I001Tests : IDisposable
	{
		readonly GameServer server = Game.Tests.Shell.StartupTests.StartServer();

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

		MMSlotMachine OpenMachine(out Account account)
		{
			return Game.Tests.Shell.StartupTests.EnterI0Machine<MMSlotMachine>(this.server, 1, out account);
		}

		/// <summary>The look (base or bonus) of each mirror symbol on the reels, by its static sprite.</summary>
		static string[] MirrorLooks(MMSlotMachine machine)
		{
			return machine.ReelPlayer.Reels.Reels.SelectMany(r => r.Symbols).OfType<MMSymbol>().Where(s => s.isMirror())
				.Select(s => s.transform.Find("Static").GetComponent<SpriteRenderer>().sprite.name.Split('.')[1]).Distinct().ToArray();
		}

		[Fact]
		public void I001OpensThenASpinStopsOnTheAnswerAndPaysIt()
		{
			Account account;
			MMSlotMachine machine = this.OpenMachine(out account);
			Assert.Equal(account.Balance, MyInfo.Instance.Balance);

			SpinResponse answer = null;
			EvsaVoClient.Instance.spinCompleted += (sender, e) => answer = e.response;
			long before = MyInfo.Instance.Balance;
			machine.OnClickSpin();
			Assert.True(RunUntil(() => answer != null && !machine.ReelPlayer.Reels.IsSpinning() && MyInfo.Instance.Balance == answer.CurrentBalance - answer.SpinResult.TotalBonusWins));

			for (int reel = 0; reel < answer.SpinResult.Reels.Length; reel++)
				for (int row = 0; row < 3; row++)
					Assert.Equal(answer.SpinResult.Reels[reel].Symbols[row].Symbol, machine.ReelPlayer.Reels.Reels[reel].Symbols[row].SymbolName);
			Assert.Equal(before - machine.TotalBetMoney + answer.SpinResult.TotalWin - answer.SpinResult.TotalBonusWins, MyInfo.Instance.Balance);
			lock (this.server.Sync)
				Assert.Equal(answer.CurrentBalance, account.Balance);
		}

		[Fact]
		public void FreeSpinsTurnTheMirrorsToTheirBonusLookPlayToTheEndAndTurnThemBack()
		{
			// A seed whose first draw shows three scatters and whose free spins do not retrigger.
			M4GameDefinition game = M4Games.All["MIRROR_MAGIC_M4_V1"];
			int seed = Enumerable.Range(1, 100000).First(s =>
			{
				System.Random draws = new System.Random(s);
				return game.CountScatters(game.DrawReels(draws)) >= game.ScattersForFreeSpins
					&& Enumerable.Range(0, game.FreeSpinsAwarded).All(i => game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins);
			});
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			Account account;
			MMSlotMachine machine = this.OpenMachine(out account);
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
