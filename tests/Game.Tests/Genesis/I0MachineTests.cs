using System;
using System.Linq;
using System.Reflection;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Newtonsoft.Json.Linq;
using StandIn;
using StandIn.M4;
using UnityEngine;
using Xunit;
using StartupTests = Game.Tests.Shell.StartupTests;

namespace Game.Tests.Genesis
{
	/// <summary>
	/// What the I0 games' tests share: a stand-in server for each test, left with the world after it; the machine
	/// entered from the lobby; frames run until a condition holds; the M4 service's draws seeded for a feature.
	/// </summary>
	[Collection("Engine")]
	public abstract class I0MachineTests : IDisposable
	{
		protected readonly GameServer server = StartupTests.StartServer();

		public virtual void Dispose()
		{
			StartupTests.Leave(this.server);
		}

		/// <summary>Frames on the simulated clock, with a little real time for the loopback answers.</summary>
		protected static bool RunUntil(Func<bool> condition, double seconds = 20)
		{
			return StartupTests.RunUntil(condition, seconds, 1);
		}

		/// <summary>Enters the machine from the lobby as the game does: room, token, M4 login and init.</summary>
		protected T Open<T>(uint category, out Account account) where T : SlotMachine
		{
			return StartupTests.EnterI0Machine<T>(this.server, category, out account);
		}

		/// <summary>The service draws from the first seed whose draws pass the check; gives that seed.</summary>
		protected int Seed(Func<System.Random, bool> draws)
		{
			int seed = Enumerable.Range(1, 1000000).First(s => draws(new System.Random(s)));
			((M4GameService)this.server.Routes.Find("/m4/").Target).Random = new System.Random(seed);
			return seed;
		}

		/// <summary>Seeds the first spin (a bet of 1 on the lines) whose answer passes the check; gives that answer.</summary>
		protected JObject SeedFirstSpin(M4GameDefinition game, int lines, Func<JObject, bool> spin)
		{
			SpinRequest request = new SpinRequest { Bet = 1, Lines = lines };
			return game.Play(request, lines, new System.Random(this.Seed(d => spin(game.Play(request, lines, d)))));
		}

		/// <summary>
		/// Draws whose first reels award the free spins, none of which retriggers (and, given a check, one of which
		/// passes it: its reels and the multipliers drawn for their WILDs).
		/// </summary>
		protected static bool FreeSpinsWithoutRetrigger(M4GameDefinition game, System.Random draws, Func<Reel[], long[], bool> any = null)
		{
			if (game.CountScatters(game.DrawReels(draws)) < game.ScattersForFreeSpins)
				return false;
			bool passed = any == null;
			for (int i = 0; i < game.FreeSpinsAwarded; i++)
			{
				Reel[] reels = game.DrawReels(draws);
				long[] multipliers = game.DrawWildMultipliers(reels, draws);
				if (game.CountScatters(reels) >= game.ScattersForFreeSpins)
					return false;
				passed |= any != null && any(reels, multipliers);
			}
			return passed;
		}

		/// <summary>
		/// Frames until the free spins' intro has shown and their summary has shown and closed; once the intro has closed,
		/// the player taps spin to start them where they wait for it. `each` runs first on every frame.
		/// </summary>
		protected static bool PlayFreeSpinsToTheSummary(SlotMachine machine, bool tap, Action each = null, double seconds = 60)
		{
			Transform dialog = GameObject.Find("DialogMessage").transform;
			bool intro = false, tapped = !tap, summary = false;
			return RunUntil(() =>
			{
				if (each != null)
					each();
				intro |= dialog.Find("FreeSpinNotify").gameObject.activeSelf;
				if (intro && !tapped && !dialog.Find("FreeSpinNotify").gameObject.activeSelf)
				{
					tapped = true;
					machine.OnClickSpin();
				}
				summary |= dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
				return intro && summary && !dialog.Find("FreeSpinWinNotify").gameObject.activeSelf;
			}, seconds);
		}

		/// <summary>The symbols the reels show, reel by reel.</summary>
		protected static string[][] Shown(SlotMachine machine)
		{
			return machine.ReelPlayer.Reels.Reels.Select(r => r.Symbols.Select(s => s.SymbolName).ToArray()).ToArray();
		}

		/// <summary>The symbols of an answer's reels, reel by reel.</summary>
		protected static string[][] Cells(Reel[] reels)
		{
			return reels.Select(r => r.Symbols.Select(s => s.Symbol).ToArray()).ToArray();
		}

		protected static SlotMachine.EState State(SlotMachine machine)
		{
			return (SlotMachine.EState)typeof(SlotMachine).GetProperty("M_State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine);
		}
	}
}
