// Stand-in for the M4 game service: the I014 (BSD) game, 5 reels of 4 rows on 50 lines. Three scatters or more pay and
// offer the feature pick (run_feature with PlayerChoices "SubSymbolStickyWildBehaviour:" and one of PIC1..PIC3); its
// free spins (on strips of their own) lock each WILD that lands, and turn the chosen symbol into a locked WILD wherever it lands: the locked
// cells stay WILD for the rest of the round.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0.I014;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class BSDGame : M4GameDefinition
	{
		public const string StickyWildBehaviour = "SubSymbolStickyWildBehaviour";
		public int FeatureFreeSpins = 8;
		/// <summary>The free spins' strips, one WILD and one of each pick a strip (the client stops its reels on the names).</summary>
		public string[][] FreeSpinStrips = StripsOf(
			"PIC4 TEN A WILD J PIC5 PIC4 TEN TEN K PIC1 Q PIC4 J PIC4 K K Q PIC2 A J Q TEN K PIC4 Q PIC3 A A A PIC5 PIC5 SCATTER PIC5 J PIC5 Q J K TEN",
			"K A TEN A WILD A PIC5 J Q PIC5 TEN J PIC1 A PIC4 PIC4 J Q J PIC2 PIC5 A PIC5 TEN PIC4 PIC3 J Q K PIC5 K SCATTER Q PIC4 PIC4 TEN Q TEN K K",
			"Q PIC4 PIC5 TEN K WILD TEN TEN J PIC4 K A PIC5 J PIC1 J A Q J PIC5 PIC2 PIC4 A K PIC3 A K Q PIC4 PIC5 SCATTER K A Q TEN PIC4 TEN J Q PIC5",
			"PIC4 TEN PIC4 K Q K WILD PIC5 Q TEN PIC5 A J J PIC4 Q PIC1 A TEN A PIC5 PIC2 PIC5 PIC3 A Q K J A SCATTER TEN PIC5 TEN J J K PIC4 PIC4 Q K",
			"A PIC4 Q PIC4 PIC4 A K WILD K TEN PIC5 TEN J J PIC5 K J Q PIC1 J PIC5 K PIC3 PIC2 Q PIC4 TEN Q SCATTER A PIC5 TEN K PIC5 Q A TEN J A PIC4");

		public BSDGame() : base("BOOM_SQUAD_V1_RECORDER", DefaultLineArtifacts.Four_By_Five_50_Line,
			"PIC1 A TEN PIC4 K SCATTER Q PIC2 J TEN PIC5 A PIC3 K WILD Q J PIC4 TEN PIC2 A K PIC5 Q PIC3 J",
			"PIC4 K Q WILD J TEN PIC1 A PIC3 SCATTER K PIC5 Q PIC2 J TEN A PIC4 K PIC3 Q PIC5 J PIC2 TEN A",
			"PIC2 Q TEN PIC1 J A SCATTER K PIC4 Q WILD TEN PIC5 J PIC3 A K PIC2 Q PIC4 TEN PIC5 J PIC3 A K",
			"PIC5 J A PIC2 TEN K WILD Q PIC3 J SCATTER A PIC1 K TEN PIC4 Q PIC5 J PIC2 A PIC3 K PIC4 TEN Q",
			"PIC3 TEN K PIC1 Q SCATTER A PIC4 J WILD PIC5 TEN PIC2 K Q A PIC3 J PIC4 TEN PIC5 K PIC2 Q A J")
		{
			this.Rows = 4;
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD", new long[] { 0, 0, 5, 50, 250, 1000 } },
				{ "PIC1", new long[] { 0, 0, 2, 25, 100, 500 } },
				{ "PIC2", new long[] { 0, 0, 0, 20, 80, 300 } },
				{ "PIC3", new long[] { 0, 0, 0, 15, 60, 200 } },
				{ "PIC4", new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "PIC5", new long[] { 0, 0, 0, 10, 40, 120 } },
				{ "A",    new long[] { 0, 0, 0, 5, 20, 100 } },
				{ "K",    new long[] { 0, 0, 0, 5, 20, 100 } },
				{ "Q",    new long[] { 0, 0, 0, 5, 15, 75 } },
				{ "J",    new long[] { 0, 0, 0, 5, 15, 75 } },
				{ "TEN",  new long[] { 0, 0, 0, 5, 10, 50 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
		}

		/// <summary>The state each answer carries: its order and the key of the next request; the pick when offered.</summary>
		JToken State(SpinRequest request, Random random, CanPlayFeatureMessage pick)
		{
			StateContainer state = SignedState(request, random);
			if (pick != null)
				Offer(state, pick);
			return Json(state);
		}

		/// <summary>The line game's spin; one whose scatters win the bonus carries the feature pick.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			JObject json = base.Play(request, totalBet, random);
			json["state"] = this.State(request, random, this.ScattersTrigger(json) ? new CanPlayFeatureMessage { Parent = 1, FeatureRunner = StickyWildBehaviour, PlayerChoices = new string[0] } : null);
			return json;
		}

		/// <summary>The pick's free spins, played at once: the WILDs and the chosen symbol lock as WILDs for the round.</summary>
		public override JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			string choice = run.FeatureToPlay.PlayerChoices[0];
			string chosen = choice.Substring(choice.IndexOf(':') + 1);

			HashSet<int> locked = new HashSet<int>();
			Reel[] played = null;
			List<BSDSpinSummary> summaries = this.FreeSpinRun(this.FeatureFreeSpins, n =>
			{
				BSDSpinSummary summary = new BSDSpinSummary { SpinNumber = n, Reels = this.DrawFree(random) };
				// The cells that lock on this spin, as the client reads them: a WILD landing, the chosen symbol to be made WILD.
				summary.WildsThisRun = this.Cells(summary.Reels, (cell, s) => !locked.Contains(cell) && s == this.Wild ? this.Wild : "*");
				summary.SymbolsToSub = this.Cells(summary.Reels, (cell, s) => !locked.Contains(cell) && s == chosen ? this.Wild : "*");
				locked.UnionWith(this.Cells(summary.Reels, s => s == this.Wild || s == chosen));
				played = this.Cells(summary.Reels, (cell, s) => locked.Contains(cell) ? this.Wild : s);
				return this.Pay(summary, played, played, betPerLine, lines, totalBet);
			}, (summary, room) => this.Retrigger(summary, played, this.FeatureFreeSpins, room));

			BSDFreeSpinProperties free = new BSDFreeSpinProperties { FreeSpins = this.FeatureFreeSpins, Multiplier = 1, SpinSummaries = summaries.ToArray() };
			JObject json = Answer(FeatureResult(run), "FreeSpins", summaries.Sum(s => s.TotalWonThisRound), free);
			json["state"] = this.State(request, random, null);
			return json;
		}

		/// <summary>A free spin's random stops on the free-spin strips (reels, rows and positions numbered from 1).</summary>
		Reel[] DrawFree(Random random)
		{
			return this.FreeSpinStrips.Select((strip, r) =>
			{
				int stop = random.Next(strip.Length);
				return new Reel { Position = r + 1, Symbols = Enumerable.Range(0, this.Rows).Select(row => new ReelSymbol { Index = row + 1, Symbol = strip[(stop + row) % strip.Length], ReelPosition = (stop + row) % strip.Length + 1 }).ToArray() };
			}).ToArray();
		}

		/// <summary>
		/// A view of the same shape whose cells (reel * Rows + row) are named by the given rule, numbered as the M4 model
		/// numbers them: reels and rows from 1 (the locked symbols' columns and rows).
		/// </summary>
		Reel[] Cells(Reel[] reels, Func<int, string, string> rule)
		{
			return reels.Select((reel, r) => new Reel
			{
				Position = r + 1,
				Symbols = reel.Symbols.Select((s, row) => new ReelSymbol { Index = row + 1, ReelPosition = s.ReelPosition, Symbol = rule(r * this.Rows + row, s.Symbol) }).ToArray(),
			}).ToArray();
		}
	}
}
