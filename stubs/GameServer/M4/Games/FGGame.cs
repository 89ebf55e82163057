// Stand-in for the M4 game service: I009 FG's game (FRUITY_GROOVES_M4_V1), 5 reels of 4 rows on 50 lines. In its
// free spins one fruit is drawn to split: each reel showing it splits it into a drawn number of copies, and the
// lines through a split copy pay that many times (the split paylines, carried in each free spin's nested bonus).
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class FGGame : M4GameDefinition
	{
		/// <summary>The fruits a free spin may split, and the most copies one splits into.</summary>
		public static readonly string[] SplitSymbols = { "STRAWBERRY", "PINEAPPLE", "WATERMELON", "GRAPES" };
		public const int MostSplits = 3;

		public FGGame() : base("FRUITY_GROOVES_M4_V1", DefaultLineArtifacts.Four_By_Five_50_Line,
			"STRAWBERRY LEMON CHERRY PLUM SCATTER ORANGE GRAPES LEMON WILD CHERRY PINEAPPLE PLUM ORANGE WATERMELON LEMON CHERRY GRAPES PLUM ORANGE STRAWBERRY CHERRY LEMON",
			"PINEAPPLE ORANGE PLUM WILD LEMON CHERRY WATERMELON ORANGE SCATTER PLUM STRAWBERRY LEMON CHERRY GRAPES ORANGE PLUM PINEAPPLE LEMON CHERRY WATERMELON ORANGE PLUM",
			"WATERMELON CHERRY LEMON ORANGE SCATTER PLUM STRAWBERRY CHERRY WILD LEMON GRAPES ORANGE PLUM PINEAPPLE CHERRY LEMON WATERMELON ORANGE PLUM GRAPES CHERRY LEMON",
			"GRAPES PLUM ORANGE LEMON WILD CHERRY PINEAPPLE PLUM SCATTER ORANGE STRAWBERRY LEMON CHERRY WATERMELON PLUM ORANGE GRAPES LEMON CHERRY PINEAPPLE PLUM ORANGE",
			"CHERRY STRAWBERRY LEMON PLUM ORANGE SCATTER GRAPES CHERRY LEMON WILD PLUM WATERMELON ORANGE CHERRY PINEAPPLE LEMON PLUM GRAPES ORANGE CHERRY STRAWBERRY LEMON")
		{
			this.Rows = 4;
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",       new long[] { 0, 0, 5, 50, 200, 1000 } },
				{ "STRAWBERRY", new long[] { 0, 0, 0, 25, 100, 400 } },
				{ "PINEAPPLE",  new long[] { 0, 0, 0, 20, 80, 300 } },
				{ "WATERMELON", new long[] { 0, 0, 0, 15, 60, 200 } },
				{ "GRAPES",     new long[] { 0, 0, 0, 10, 40, 150 } },
				{ "CHERRY",     new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "LEMON",      new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "ORANGE",     new long[] { 0, 0, 0, 4, 15, 60 } },
				{ "PLUM",       new long[] { 0, 0, 0, 4, 15, 60 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50, 100 };
			this.FreeSpinsAwarded = 8;
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
		}

		/// <summary>
		/// One paid spin: random stops with their line and scatter wins; three scatters award the free spins, each of
		/// which splits a drawn fruit (see Split), played at once into the bonus data.
		/// </summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			SpinResult result = this.LineSpin(betPerLine, lines, totalBet, random);
			if (this.CountScatters(result.Reels) < this.ScattersForFreeSpins)
				return Answer(result);
			List<FGBonusProperties> splits = new List<FGBonusProperties>();
			List<StandardSpinSummary> summaries = this.FreeSpinRun(this.FreeSpinsAwarded, n =>
			{
				StandardSpinSummary summary = this.FreeSpin(n, betPerLine, lines, totalBet, random);
				FGBonusProperties split = this.Split(summary.Reels, summary.LineWins, random);
				summary.NestedBonuses = new BonusData[] { new BonusData { BonusType = "Splitting", TotalBonusWin = split.TotalBonusWin } };
				summary.TotalWonThisRound = split.TotalBonusWin + summary.ScatterWins.Sum(w => w.Prize);
				splits.Add(split);
				return summary;
			}, (summary, room) => this.Retrigger(summary, summary.Reels, this.FreeSpinsAwarded, room));
			// Each free spin's split goes in its nested bonus, where FGFreeSpinProperties reads it.
			JObject properties = FreeSpinsJson(this.FreeSpinsAwarded, summaries, (summary, i) => summary["nested_bonuses"][0]["properties"] = Json(splits[i]));
			return Answer(result, "FreeSpins", summaries.Sum(s => s.TotalWonThisRound), properties);
		}

		/// <summary>
		/// A free spin's split: a drawn fruit, and for each reel showing it the number of copies it splits into (one to
		/// MostSplits; 1 where it does not split). A line win through split copies pays once per copy on each reel, as
		/// a win of its cells (line number 0), which the client shows on the split animations; other wins stay as drawn.
		/// </summary>
		public FGBonusProperties Split(Reel[] reels, PaylineData[] lineWins, Random random)
		{
			FGBonusProperties split = new FGBonusProperties();
			split.SymbolToSplit = SplitSymbols[random.Next(SplitSymbols.Length)];
			split.ReelSplitNumbers = reels.Select(r => r.Symbols.Any(s => s.Symbol == split.SymbolToSplit) ? (long)random.Next(1, MostSplits + 1) : 1L).ToArray();
			split.SplittingTriggered = split.ReelSplitNumbers.Any(n => n >= 2);
			split.SplitPaylines = lineWins.Select(win =>
			{
				long times = 1;
				for (int c = 0; c < win.OfKind; c++)
					if (win.LineConfig[c] == split.SymbolToSplit)
						times *= split.ReelSplitNumbers[c];
				if (times == 1)
					return win;
				return new PaylineData { Symbol = win.Symbol, OfKind = win.OfKind, Prize = win.Prize * times, WildWin = win.WildWin, LineNumber = 0, LineConfig = win.LineConfig, FullLineConfig = win.FullLineConfig, Configuration = win.Configuration };
			}).ToArray();
			split.TotalBonusWin = split.SplitPaylines.Sum(w => w.Prize);
			return split;
		}
	}
}
