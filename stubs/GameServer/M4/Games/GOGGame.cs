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
		public GOGGame()
		{
			this.Id = "GIZA_M4_V1";
			this.Rows = 4;
			string[] lines = { "1111|0000|0000|0000", "0000|1111|0000|0000", "0000|0000|1111|0000", "0000|0000|0000|1111", "1000|0100|0010|0001",
				"0001|0010|0100|1000", "1001|0110|0000|0000", "0000|0000|0110|1001", "0110|1001|0000|0000", "0000|0000|1001|0110" };
			this.Lines = new LinesArtifact { NumberOfLines = lines.Length, Lines = lines.Select((l, i) => new SingleLineArtifact { LineNumber = i + 1, LineDefinition = l }).ToList() };
			this.Strips = new string[][]
			{
				"PHARAOH A SCARAB K SCATTER Q ANKH J EYE A WILD K SCARAB Q J PHARAOH A EYE K ANKH Q J".Split(' '),
				"ANKH K WILD Q EYE A SCATTER J SCARAB K PHARAOH Q A ANKH J EYE K SCARAB A Q J WILD".Split(' '),
				"EYE Q SCARAB A WILD J PHARAOH K SCATTER Q ANKH A J EYE K SCARAB Q PHARAOH A K J ANKH".Split(' '),
				"SCARAB J PHARAOH K ANKH A SCATTER Q EYE J WILD K A SCARAB Q ANKH J PHARAOH K EYE A Q".Split(' '),
			};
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
			this.DefaultBet = 1;
		}

		/// <summary>The line spin; three SCATTERs play the free spins at once into the bonus data.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);

			SpinResult result = new SpinResult();
			result.Reels = this.DrawReels(random);
			result.ReelWins = this.LineWins(result.Reels, betPerLine, lines).ToArray();
			result.ScatterWins = new ScatterWin[0];
			result.TotalLineWins = result.ReelWins.Sum(w => w.Prize);
			GOGFreeSpinProperties free = null;
			if (this.CountScatters(result.Reels) >= this.ScattersForFreeSpins)
			{
				free = new GOGFreeSpinProperties { RoundsToRun = this.FreeSpinsAwarded, FreeSpins = this.FreeSpinsAwarded };
				free.BonusSpins = this.FreeSpins(betPerLine, lines, totalBet, random);
				result.TotalBonusWins = free.BonusSpins.Sum(s => s.TotalRoundWin);
				result.Bonus = new BonusRound { TotalBonusWinThisRound = result.TotalBonusWins };
				result.Bonus.BonusData = new BonusData[] { new BonusData { BonusType = "FreeSpins", TotalBonusWin = result.TotalBonusWins, FeatureId = 1 } };
			}
			result.TotalWin = result.TotalLineWins + result.TotalBonusWins;

			JObject json = JObject.FromObject(result, M4GameService.Serializer());
			if (free != null)
				json["bonus"]["bonus_data"][0]["properties"] = JObject.FromObject(free, M4GameService.Serializer());
			return json;
		}

		/// <summary>The free spins: each grid's lines as drawn and after one, two and three quarter turns, its scatters and retriggers.</summary>
		GOGSpinSummary[] FreeSpins(long betPerLine, int lines, long totalBet, Random random)
		{
			List<GOGSpinSummary> spins = new List<GOGSpinSummary>();
			long left = this.FreeSpinsAwarded;
			while (left > 0)
			{
				left--;
				GOGSpinSummary spin = new GOGSpinSummary { SpinNumber = spins.Count + 1, BaselineSpin = this.DrawReels(random) };
				PaylineData[][] turns = new PaylineData[4][];
				Reel[] view = spin.BaselineSpin;
				for (int turn = 0; turn < 4; turn++, view = Turn(view))
					turns[turn] = this.LineWins(view, betPerLine, lines).ToArray();
				spin.FirstPayline = turns[0];
				spin.FirstRotationPayline = turns[1];
				spin.SecondRotationPayline = turns[2];
				spin.ThirdRotationPayline = turns[3];
				ScatterWin scatter = this.CountScatters(spin.BaselineSpin) >= this.ScattersForFreeSpins ? this.ScatterWin(spin.BaselineSpin, totalBet) : null;
				// Retriggers add spins; the cap keeps a run of them finite.
				if (scatter != null && spins.Count + 1 + left + this.FreeSpinsAwarded > 10 * this.FreeSpinsAwarded)
					scatter = null;
				if (scatter != null)
					left += this.FreeSpinsAwarded;
				spin.ScatterWins = scatter == null ? new ScatterWin[0] : new ScatterWin[] { scatter };
				spin.TotalRoundWin = turns.Sum(t => t.Sum(w => w.Prize)) + spin.ScatterWins.Sum(w => w.Prize);
				spins.Add(spin);
			}
			return spins.ToArray();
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
