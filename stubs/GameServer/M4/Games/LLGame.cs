// Stand-in for the M4 game service: I002's game (LL, WHITE_BUFFALO_M4_GAME1_V1). Twenty lines; three scatters award
// free spins in which every PIC symbol turns into PIC1 before the lines pay, each summary holding the reels as they
// stopped and as they turned (the client's LLFreeSpinProperties and LLSpinSummary).
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class LLGame : M4GameDefinition
	{
		static readonly string[] TurningSymbols = { "PIC2", "PIC3", "PIC4" };

		public LLGame() : base("WHITE_BUFFALO_M4_GAME1_V1", new LinesArtifact { NumberOfLines = 20, Lines = DefaultLineArtifacts.Three_By_Five_25_Line.Lines.Take(20).ToList() },
			"PIC1 A N PIC2 K T SCAT Q PIC3 J N PIC4 A T WILD K Q PIC2 N J PIC3 T A Q K",
			"PIC2 K T WILD Q N PIC1 J A PIC3 T SCAT K PIC4 Q N J PIC2 T A PIC1 N K J Q",
			"PIC3 Q N PIC1 J T SCAT A PIC2 K N WILD Q PIC4 T J A PIC3 N K PIC1 T Q J A",
			"PIC4 J T PIC2 A N WILD K PIC1 Q T SCAT J PIC3 A N K PIC4 T Q PIC1 N J A K",
			"N T PIC1 Q SCAT K A PIC3 J WILD PIC2 N PIC4 T Q A K PIC1 J N PIC3 T A Q K")
		{
			this.Scatter = "SCAT";
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD", new long[] { 0, 0, 10, 100, 500, 2000 } },
				{ "PIC1", new long[] { 0, 0, 5, 50, 200, 1000 } },
				{ "PIC2", new long[] { 0, 0, 0, 40, 150, 500 } },
				{ "PIC3", new long[] { 0, 0, 0, 30, 100, 300 } },
				{ "PIC4", new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "A",    new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "K",    new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "Q",    new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "J",    new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "T",    new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "N",    new long[] { 0, 0, 2, 5, 20, 80 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.FreeSpinsAwarded = 6;
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 };
		}

		/// <summary>A paid spin: the base game's stops and wins; three scatters play the free spins into the bonus data.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			SpinResult result = this.LineSpin(request.Bet, lines, totalBet, random);
			if (this.CountScatters(result.Reels) < this.ScattersForFreeSpins)
				return Answer(result);
			LLFreeSpinProperties free = this.PlayFreeSpins(request.Bet, lines, totalBet, random);
			return Answer(result, "WHITE_BUFFALO_SPIN_FEATURE", free.SpinSummaries.Sum(s => (long)s.TotalWinThisRound), free, 0);
		}

		/// <summary>The free spins: each turns its PIC symbols into PIC1 and pays on the turned reels; three scatters add the award again.</summary>
		LLFreeSpinProperties PlayFreeSpins(long betPerLine, int lines, long totalBet, Random random)
		{
			List<LLSpinSummary> summaries = this.FreeSpinRun(this.FreeSpinsAwarded, n =>
			{
				LLSpinSummary summary = new LLSpinSummary { SpinNumber = n, Reels = this.DrawReels(random) };
				summary.TxReels = this.Map(summary.Reels, (cell, s) => TurningSymbols.Contains(s) ? "PIC1" : s);
				summary.ReelWins = this.LineWins(summary.TxReels, betPerLine, lines).ToArray();
				summary.ScatterWins = this.ScatterWins(summary.TxReels, totalBet);
				summary.TotalWinThisRound = summary.ReelWins.Sum(w => w.Prize) + summary.ScatterWins.Sum(w => w.Prize);
				return summary;
			}, (summary, room) => (summary.Retrigger = this.CountScatters(summary.Reels) >= this.ScattersForFreeSpins && this.FreeSpinsAwarded <= room) ? this.FreeSpinsAwarded : 0);
			return new LLFreeSpinProperties { NumberOfSpins = this.FreeSpinsAwarded, SpinSummaries = summaries.ToArray() };
		}
	}
}
