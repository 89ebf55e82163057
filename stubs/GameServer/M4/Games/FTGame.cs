// Stand-in for the M4 game service: I017 FT (FORTUNE_TURTLE_V1), 5 reels of 3 rows on 25 lines, cascading. The cells
// of a win (and scatters that pay) are removed, the symbols above fall and new ones drop in from the strip; a cascade
// may turn one cell WILD; the layout then pays again, until one pays nothing. Every answer carries its cascades in its
// first bonus (FTCascadeBonusProperties). Three scatters give 8 free spins, nested in that bonus (FTFreeSpinProperties):
// they cascade alike, pay no scatters, retrigger 8 on three scatters, and a COIN may land on the middle reel, where it
// is collected and replaced before the spin pays; the third and the sixth coin add 2 free spins.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I017;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class FTGame : M4GameDefinition
	{
		public const string Coin = "COIN";
		public const string Replace = "Replace";

		public FTGame() : base("FORTUNE_TURTLE_V1", DefaultLineArtifacts.Three_By_Five_25_Line,
			"TURTLE A KOI TEN K SCATTER Q LANTERN J A FAN TEN WILD K Q KOI J TEN A LANTERN K FAN Q J",
			"KOI K TEN WILD Q A LANTERN J TEN SCATTER K FAN Q A TURTLE J TEN K KOI Q A LANTERN J FAN",
			"LANTERN Q A TURTLE J TEN SCATTER K KOI A Q WILD J FAN TEN K A LANTERN Q J KOI TEN K FAN",
			"FAN J TEN KOI A Q WILD K LANTERN Q TEN SCATTER J TURTLE A K Q KOI TEN J A FAN K LANTERN",
			"A TEN TURTLE Q SCATTER K KOI J WILD LANTERN A FAN TEN Q K J KOI A TEN LANTERN Q FAN K J")
		{
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",    new long[] { 0, 0, 10, 100, 500, 2000 } },
				{ "TURTLE",  new long[] { 0, 0, 2, 50, 200, 1000 } },
				{ "KOI",     new long[] { 0, 0, 0, 40, 150, 500 } },
				{ "LANTERN", new long[] { 0, 0, 0, 30, 100, 300 } },
				{ "FAN",     new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "A",       new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "K",       new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "Q",       new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "J",       new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "TEN",     new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.FreeSpinsAwarded = 8;
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
		}

		/// <summary>A line spin, its cascades in the first bonus and, on three scatters, the free spins nested in it.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			SpinResult result = this.LineSpin(betPerLine, lines, totalBet, random);
			FTCascadeBonusProperties cascades = new FTCascadeBonusProperties { CascadeSpinSummaries = this.Cascades(result.Reels, result.ReelWins, result.ScatterWins, betPerLine, lines, totalBet, random) };
			BonusData bonus = new BonusData { BonusType = "Cascade", TotalBonusWin = cascades.CascadeSpinSummaries.Sum(c => c.CascadeWins), FeatureId = 1 };
			FTFreeSpinProperties free = null;
			if (this.CountScatters(result.Reels) >= this.ScattersForFreeSpins)
			{
				free = this.FreeSpins(betPerLine, lines, random);
				bonus.NestedBonuses = new BonusData[] { new BonusData { BonusType = "FreeSpins", TotalBonusWin = free.SpinSummaries.Sum(s => s.TotalWinThisRound), FeatureId = 2 } };
			}
			result.TotalBonusWins = bonus.TotalBonusWin + (free == null ? 0 : bonus.NestedBonuses[0].TotalBonusWin);
			result.Bonus = new BonusRound { TotalBonusWinThisRound = result.TotalBonusWins, BonusData = new BonusData[] { bonus } };
			result.TotalWin = result.TotalLineWins + result.TotalScatterWins + result.TotalBonusWins;

			JObject json = (JObject)Json(result);
			json["bonus"]["bonus_data"][0]["properties"] = Json(cascades);
			if (free != null)
				json["bonus"]["bonus_data"][0]["nested_bonuses"][0]["properties"] = Json(free);
			return json;
		}

		/// <summary>The cascades of a winning layout, each paying the layout it leaves; the last one pays nothing.</summary>
		FTCascadeSpinSummary[] Cascades(Reel[] reels, PaylineData[] lineWins, ScatterWin[] scatterWins, long betPerLine, int lines, long totalBet, Random random)
		{
			List<FTCascadeSpinSummary> cascades = new List<FTCascadeSpinSummary>();
			bool free = scatterWins == null;
			while (lineWins.Length > 0 || (scatterWins != null && scatterWins.Length > 0))
			{
				FTCascadeSpinSummary cascade = new FTCascadeSpinSummary { CascadeIndex = cascades.Count };
				Reel[] won = reels;
				cascade.SymbolsToReplace = this.Mark(reels, (c, r) => lineWins.Any(w => w.Configuration[c].Symbols[r].Symbol != "*") || (!free && scatterWins.Length > 0 && won[c].Symbols[r].Symbol == this.Scatter));
				reels = cascade.RawReelsAfterCascade = this.Drop(cascade.SymbolsToReplace, random);
				// One cascade in four turns a drawn cell (no scatter, no wild) WILD before it pays.
				List<int> cells = this.Cells(reels, s => s != this.Scatter && s != this.Wild);
				if (cells.Count > 0 && random.Next(4) == 0)
				{
					int cell = cells[random.Next(cells.Count)];
					cascade.SymbolReplacements = new SymbolReplacement[] { new SymbolReplacement { Symbol = this.Wild, Configuration = this.Mark(reels, (c, r) => c * this.Rows + r == cell) } };
					reels = this.Mark(reels, (c, r) => c * this.Rows + r == cell, this.Wild);
				}
				lineWins = cascade.LineWins = this.LineWins(reels, betPerLine, lines).ToArray();
				scatterWins = cascade.ScatterWins = free ? new ScatterWin[0] : this.ScatterWins(reels, totalBet);
				cascade.CascadeWins = lineWins.Sum(w => w.Prize) + scatterWins.Sum(w => w.Prize);
				cascades.Add(cascade);
			}
			return cascades.ToArray();
		}

		/// <summary>The free spins: each pays its line wins and its cascades; a coin is collected first.</summary>
		FTFreeSpinProperties FreeSpins(long betPerLine, int lines, Random random)
		{
			int coins = 0;
			List<FTSpinSummary> spins = this.FreeSpinRun(this.FreeSpinsAwarded, n =>
			{
				FTSpinSummary spin = new FTSpinSummary { SpinNumber = n };
				Reel[] reels = spin.RawSpin = this.DrawReels(random);
				// One free spin in three shows a COIN on the middle reel; it is collected and replaced before the spin pays.
				if (random.Next(3) == 0)
				{
					int row = random.Next(this.Rows);
					spin.RawSpin = this.Mark(reels, (c, r) => c == 2 && r == row, Coin);
					FTCoinCascadeData coin = new FTCoinCascadeData { CascadeConfig = this.Mark(spin.RawSpin, (c, r) => c == 2 && r == row) };
					reels = coin.TxReels = this.Drop(coin.CascadeConfig, random);
					spin.CoinCascadeData = new FTCoinCascadeData[] { coin };
					coins++;
				}
				spin.CurrentCoins = coins;
				spin.ReelWins = this.LineWins(reels, betPerLine, lines).ToArray();
				spin.CascadeSummaries = this.Cascades(reels, spin.ReelWins, null, betPerLine, lines, 0, random);
				spin.TotalWinThisRound = spin.ReelWins.Sum(w => w.Prize) + spin.CascadeSummaries.Sum(c => c.CascadeWins);
				return spin;
			}, (spin, room) =>
			{
				// The third and the sixth coin add 2 spins; retriggers add spins while the run stays within the cap.
				int coinSpins = spin.CoinCascadeData != null && (coins == 3 || coins == 6) ? 2 : 0;
				spin.CausedRetrigger = this.CountScatters(spin.RawSpin) >= this.ScattersForFreeSpins && this.FreeSpinsAwarded <= room - coinSpins;
				return coinSpins + (spin.CausedRetrigger ? this.FreeSpinsAwarded : 0);
			});
			return new FTFreeSpinProperties { FreeSpinsWon = this.FreeSpinsAwarded, SpinSummaries = spins.ToArray() };
		}

		/// <summary>Each reel without its marked cells: the rest fall, new symbols from the strip drop in above them.</summary>
		Reel[] Drop(Reel[] marked, Random random)
		{
			Reel[] after = new Reel[marked.Length];
			for (int c = 0; c < marked.Length; c++)
			{
				ReelSymbol[] kept = marked[c].Symbols.Where(s => s.Symbol != Replace).ToArray();
				int count = this.Rows - kept.Length, stop = random.Next(this.Strips[c].Length);
				IEnumerable<ReelSymbol> dropped = Enumerable.Range(0, count).Select(i => (stop + i) % this.Strips[c].Length).Select(p => new ReelSymbol { Symbol = this.Strips[c][p], ReelPosition = p + 1 });
				after[c] = new Reel { Position = c, Symbols = dropped.Concat(kept).Select((s, r) => new ReelSymbol { Index = r, Symbol = s.Symbol, ReelPosition = s.ReelPosition }).ToArray() };
			}
			return after;
		}

		/// <summary>A copy of the reels whose chosen cells (column, row) show the symbol given (the cascade's mark by default).</summary>
		Reel[] Mark(Reel[] reels, Func<int, int, bool> chosen, string symbol = Replace)
		{
			return this.Map(reels, (cell, s) => chosen(cell / this.Rows, cell % this.Rows) ? symbol : s);
		}
	}
}
