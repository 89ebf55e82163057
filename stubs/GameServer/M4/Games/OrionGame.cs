// Stand-in for the M4 game service: I003 Orion (ORION_M4_V2), a 4-row, 50-line game with stacks of four WILDs on its
// middle reels. Three scatters award 8 free spins (retriggered by three more); in a free spin a wild stack cut by
// the window's top or bottom slides over its whole reel: the cells it covers are marked "Replace" in the summary's
// wild positions, which the client reads to slide the reel, and the spin pays on the reels as the slide leaves them.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class OrionGame : M4GameDefinition
	{
		public const string Replace = "Replace";

		public OrionGame() : base("ORION_M4_V2", DefaultLineArtifacts.Four_By_Five_50_Line,
			"ORION A NINE BULL K TEN SCATTER Q HARE J NINE SCORPION A TEN K Q BULL NINE J HARE TEN SCATTER A K J Q",
			"SCORPION K TEN WILD WILD WILD WILD Q NINE BULL J A HARE TEN SCATTER K ORION Q NINE J BULL TEN A HARE NINE J K",
			"HARE Q NINE ORION J TEN SCATTER A BULL K NINE WILD WILD WILD WILD Q SCORPION TEN J A HARE NINE K ORION BULL TEN Q",
			"BULL J TEN SCORPION A NINE WILD WILD WILD WILD K HARE Q TEN SCATTER J ORION A NINE K BULL TEN Q HARE A NINE J",
			"NINE TEN ORION Q SCATTER K A SCORPION J BULL NINE HARE TEN Q A K BULL J NINE HARE SCATTER TEN ORION")
		{
			this.Rows = 4;
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",     new long[] { 0, 0, 0, 50, 200, 1000 } },
				{ "ORION",    new long[] { 0, 0, 2, 40, 150, 750 } },
				{ "SCORPION", new long[] { 0, 0, 0, 30, 100, 400 } },
				{ "BULL",     new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "HARE",     new long[] { 0, 0, 0, 20, 60, 200 } },
				{ "A",        new long[] { 0, 0, 0, 10, 40, 120 } },
				{ "K",        new long[] { 0, 0, 0, 10, 40, 120 } },
				{ "Q",        new long[] { 0, 0, 0, 5, 25, 100 } },
				{ "J",        new long[] { 0, 0, 0, 5, 25, 100 } },
				{ "TEN",      new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "NINE",     new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.FreeSpinsAwarded = 8;
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
		}

		/// <summary>A paid spin; its scatters may award free spins, each played at once into the bonus data with its wild slides.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			SpinResult result = this.LineSpin(betPerLine, lines, totalBet, random);
			if (this.CountScatters(result.Reels) < this.ScattersForFreeSpins)
				return Answer(result);
			// Retriggers add spins (the client adds 8 for each) while the run stays within its cap.
			List<OrionSpinSummary> summaries = this.FreeSpinRun(this.FreeSpinsAwarded, n =>
			{
				OrionSpinSummary summary = new OrionSpinSummary { SpinNumber = n, Reels = this.DrawReels(random) };
				summary.WildPositions = this.WildPositions(summary.Reels);
				Reel[] slid = this.Slid(summary.WildPositions);
				return this.Pay(summary, slid, slid, betPerLine, lines, totalBet);
			}, (summary, room) => (summary.CausedRetrigger = this.CountScatters(this.Slid(summary.WildPositions)) >= this.ScattersForFreeSpins && this.FreeSpinsAwarded <= room) ? this.FreeSpinsAwarded : 0);
			return Answer(result, "FreeSpins", summaries.Sum(s => s.TotalWonThisRound), FreeSpinsJson(this.FreeSpinsAwarded, summaries));
		}

		/// <summary>
		/// The drawn reels with, on each reel whose WILDs touch the top or bottom row without filling it, every other
		/// cell marked Replace: the stack slides over them.
		/// </summary>
		public Reel[] WildPositions(Reel[] reels)
		{
			bool[] cut = reels.Select(reel =>
			{
				int wilds = reel.Symbols.Count(s => s.Symbol == this.Wild);
				return wilds > 0 && wilds < this.Rows && (reel.Symbols[0].Symbol == this.Wild || reel.Symbols[this.Rows - 1].Symbol == this.Wild);
			}).ToArray();
			return this.Map(reels, (cell, symbol) => cut[cell / this.Rows] && symbol != this.Wild ? Replace : symbol);
		}

		/// <summary>The reels as the slides leave them: each Replace cell is a WILD.</summary>
		Reel[] Slid(Reel[] wildPositions)
		{
			return this.Map(wildPositions, (cell, symbol) => symbol == Replace ? this.Wild : symbol);
		}
	}
}
