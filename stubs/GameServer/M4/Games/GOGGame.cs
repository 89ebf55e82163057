// Stand-in for the M4 game service: I010 GOG (GIZA_M4_V1), 4 reels of 4 rows on 10 lines. Three SCATTERs award free
// spins and pay nothing themselves. Each free spin turns its grid a quarter clockwise three times: the lines pay on the
// drawn grid and on each turned one, as the client reads them in GOGFreeSpinProperties (BonusSpins, one GOGSpinSummary
// a spin); three SCATTERs in a free spin pay their scatter prize and add eight spins.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class GOGGame : M4GameDefinition
	{
		static readonly string[] LineDefinitions = { "1111|0000|0000|0000", "0000|1111|0000|0000", "0000|0000|1111|0000", "0000|0000|0000|1111", "1000|0100|0010|0001",
			"0001|0010|0100|1000", "1001|0110|0000|0000", "0000|0000|0110|1001", "0110|1001|0000|0000", "0000|0000|1001|0110" };

		public GOGGame() : base("GIZA_M4_V1", new LinesArtifact { NumberOfLines = LineDefinitions.Length, Lines = LineDefinitions.Select((l, i) => new SingleLineArtifact { LineNumber = i + 1, LineDefinition = l }).ToList() },
			"PHARAOH A SCARAB K SCATTER Q ANKH J EYE A WILD K SCARAB Q J PHARAOH A EYE K ANKH Q J",
			"ANKH K WILD Q EYE A SCATTER J SCARAB K PHARAOH Q A ANKH J EYE K SCARAB A Q J WILD",
			"EYE Q SCARAB A WILD J PHARAOH K SCATTER Q ANKH A J EYE K SCARAB Q PHARAOH A K J ANKH",
			"SCARAB J PHARAOH K ANKH A SCATTER Q EYE J WILD K A SCARAB Q ANKH J PHARAOH K EYE A Q")
		{
			this.Rows = 4;
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",    new long[] { 0, 0, 5, 50, 500 } },
				{ "PHARAOH", new long[] { 0, 0, 2, 30, 250 } },
				{ "ANKH",    new long[] { 0, 0, 0, 20, 150 } },
				{ "SCARAB",  new long[] { 0, 0, 0, 15, 100 } },
				{ "EYE",     new long[] { 0, 0, 0, 10, 80 } },
				{ "A",       new long[] { 0, 0, 0, 5, 40 } },
				{ "K",       new long[] { 0, 0, 0, 5, 40 } },
				{ "Q",       new long[] { 0, 0, 0, 4, 30 } },
				{ "J",       new long[] { 0, 0, 0, 4, 30 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10 };
			this.FreeSpinsAwarded = 8;
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 };
		}

		/// <summary>The line spin; three SCATTERs play the free spins at once into the bonus data.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			SpinResult result = this.LineSpin(betPerLine, lines, totalBet, random, false);
			if (this.CountScatters(result.Reels) < this.ScattersForFreeSpins)
				return Answer(result);
			GOGFreeSpinProperties free = new GOGFreeSpinProperties { RoundsToRun = this.FreeSpinsAwarded, FreeSpins = this.FreeSpinsAwarded };
			free.BonusSpins = this.FreeSpins(betPerLine, lines, totalBet, random);
			return Answer(result, "FreeSpins", free.BonusSpins.Sum(s => s.TotalRoundWin), free);
		}

		/// <summary>
		/// The free spins: each grid's lines as drawn and after one, two and three quarter turns; three scatters pay
		/// (and retrigger) while the run stays within its cap.
		/// </summary>
		GOGSpinSummary[] FreeSpins(long betPerLine, int lines, long totalBet, Random random)
		{
			return this.FreeSpinRun(this.FreeSpinsAwarded, n =>
			{
				GOGSpinSummary spin = new GOGSpinSummary { SpinNumber = n, BaselineSpin = this.DrawReels(random), ScatterWins = new ScatterWin[0] };
				PaylineData[][] turns = new PaylineData[4][];
				Reel[] view = spin.BaselineSpin;
				for (int turn = 0; turn < 4; turn++, view = Turn(view))
					turns[turn] = this.LineWins(view, betPerLine, lines).ToArray();
				spin.FirstPayline = turns[0];
				spin.FirstRotationPayline = turns[1];
				spin.SecondRotationPayline = turns[2];
				spin.ThirdRotationPayline = turns[3];
				spin.TotalRoundWin = turns.Sum(t => t.Sum(w => w.Prize));
				return spin;
			}, (spin, room) =>
			{
				if (this.CountScatters(spin.BaselineSpin) >= this.ScattersForFreeSpins && this.FreeSpinsAwarded <= room)
					spin.ScatterWins = this.ScatterWins(spin.BaselineSpin, totalBet);
				spin.TotalRoundWin += spin.ScatterWins.Sum(w => w.Prize);
				return spin.ScatterWins.Length > 0 ? this.FreeSpinsAwarded : 0;
			}).ToArray();
		}

		/// <summary>The grid a quarter turn clockwise: the cell at reel c, row r shows what reel r, row (rows - 1 - c) showed.</summary>
		Reel[] Turn(Reel[] reels)
		{
			return reels.Select((reel, c) => new Reel
			{
				Position = c,
				Symbols = reel.Symbols.Select((s, r) => new ReelSymbol { Index = r, Symbol = reels[r].Symbols[reels.Length - 1 - c].Symbol, ReelPosition = reels[r].Symbols[reels.Length - 1 - c].ReelPosition }).ToArray(),
			}).ToArray();
		}
	}
}
