// Stand-in for the M4 game service: I005 LPL (LEPR_LEGENDS_V1), 5 reels of 3 rows on 25 lines, and its two features in
// the bonus data the client reads as LPLFreeSpinProperties:
// - RAINBOW-FEATURE: a RAINBOW (reel 5 only) with POT_OF_GOLDs on the reels; each pot pays a drawn multiple of the bet.
// - SCATTER-FEATURE: two SCATTERs respin the reels without one, once; three or more, at once or after the respin, pay
//   their scatter prize and award free spins. In those, a new WILD locks on its cell until a win runs through a locked
//   one (the spin after which they all unlock), three SCATTERs add spins, and pots pay as in the base game.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class LPLGame : M4GameDefinition
	{
		public const string Rainbow = "RAINBOW";
		public const string PotOfGold = "POT_OF_GOLD";
		/// <summary>What a pot of gold may pay, in total bets.</summary>
		public long[] PotPrizes = new long[] { 1, 2, 3, 5 };
		public int RetriggerSpins = 5;

		public LPLGame() : base("LEPR_LEGENDS_V1", DefaultLineArtifacts.Three_By_Five_25_Line,
			"LEPRECHAUN A HAT SCATTER K Q POT_OF_GOLD J CLOVER A HARP K Q HAT J A CLOVER POT_OF_GOLD K Q",
			"HARP K WILD Q SCATTER A J CLOVER POT_OF_GOLD K LEPRECHAUN Q HAT A J WILD K CLOVER Q A",
			"CLOVER Q J WILD A SCATTER K HARP Q LEPRECHAUN J POT_OF_GOLD A HAT K Q WILD J CLOVER A",
			"HAT J A LEPRECHAUN K WILD Q SCATTER J CLOVER A POT_OF_GOLD K HARP Q J WILD A HAT K",
			"K A RAINBOW Q HAT J CLOVER K SCATTER A LEPRECHAUN Q HARP J K A HAT Q CLOVER J")
		{
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",       new long[] { 0, 0, 10, 100, 500, 2000 } },
				{ "LEPRECHAUN", new long[] { 0, 0, 2, 50, 200, 1000 } },
				{ "HARP",       new long[] { 0, 0, 0, 30, 100, 400 } },
				{ "HAT",        new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "CLOVER",     new long[] { 0, 0, 0, 20, 60, 200 } },
				{ "A",          new long[] { 0, 0, 0, 10, 40, 150 } },
				{ "K",          new long[] { 0, 0, 0, 10, 30, 120 } },
				{ "Q",          new long[] { 0, 0, 0, 5, 20, 100 } },
				{ "J",          new long[] { 0, 0, 0, 5, 20, 100 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.FreeSpinsAwarded = 8;
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 };
		}

		/// <summary>The line spin, then its rainbow and scatter features, in that order, in the bonus data.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			SpinResult result = this.LineSpin(betPerLine, lines, totalBet, random, false);

			List<BonusData> bonuses = new List<BonusData>();
			List<LPLFreeSpinProperties> properties = new List<LPLFreeSpinProperties>();
			RainbowFeatureInfo rainbow = this.RainbowFeature(result.Reels, totalBet, random);
			if (rainbow != null)
			{
				bonuses.Add(new BonusData { BonusType = "RAINBOW-FEATURE", TotalBonusWin = rainbow.TotalWon, FeatureId = 1 });
				properties.Add(new LPLFreeSpinProperties { PrizesConfig = rainbow.PrizesConfig, NumberOfPrizes = rainbow.Picks.Length, Picks = rainbow.Picks });
			}
			int scatters = this.CountScatters(result.Reels);
			if (scatters >= this.ScattersForFreeSpins - 1)
			{
				LPLFreeSpinProperties scatter = new LPLFreeSpinProperties();
				Reel[] reels = result.Reels;
				if (scatters < this.ScattersForFreeSpins)
				{
					// The reels without a scatter spin again; the respun reels are the whole view after it.
					scatter.ReelsToRespin = Enumerable.Range(0, reels.Length).Where(r => reels[r].Symbols.All(s => s.Symbol != this.Scatter)).Select(r => (long)r).ToArray();
					Reel[] again = this.DrawReels(random);
					reels = reels.Select((reel, r) => scatter.ReelsToRespin.Contains(r) ? again[r] : reel).ToArray();
					scatter.RespunReels = reels;
					scatters = this.CountScatters(reels);
				}
				ScatterWin win = this.ScatterWin(reels, totalBet) ?? new ScatterWin { Symbol = this.Scatter, OfKind = scatters, Configuration = reels };
				scatter.RespunScatterWins = new ScatterWin[] { win };
				if (scatters >= this.ScattersForFreeSpins)
				{
					scatter.NumberOfSpins = this.FreeSpinsAwarded;
					scatter.SpinSummaries = this.FreeSpins(betPerLine, lines, totalBet, random);
				}
				long free = scatter.SpinSummaries == null ? 0 : scatter.SpinSummaries.Sum(s => s.TotalWonThisRound);
				bonuses.Add(new BonusData { BonusType = "SCATTER-FEATURE", TotalBonusWin = win.Prize + free, FeatureId = 2 });
				properties.Add(scatter);
			}
			return Answer(result, bonuses.ToArray(), properties.ToArray());
		}

		/// <summary>The free spins, played at once: raw draws, the wilds locked over them, their wins, pots and retriggers.</summary>
		LPLSpinSummary[] FreeSpins(long betPerLine, int lines, long totalBet, Random random)
		{
			// Locked cells, numbered reel by reel: reel * Rows + row.
			HashSet<int> locked = new HashSet<int>();
			// Retriggers add spins while the run stays within its cap.
			return this.FreeSpinRun(this.FreeSpinsAwarded, n =>
			{
				LPLSpinSummary summary = new LPLSpinSummary { SpinNumber = n, ScatterWins = new ScatterWin[0] };
				summary.RawSpin = this.DrawReels(random);
				summary.NewWilds = this.Map(summary.RawSpin, (cell, symbol) => symbol == this.Wild && !locked.Contains(cell) ? this.Wild : "*");
				locked.UnionWith(this.Cells(summary.NewWilds, s => s == this.Wild));
				summary.CurrentWilds = this.Map(summary.RawSpin, (cell, symbol) => locked.Contains(cell) ? this.Wild : "*");
				Reel[] played = this.Map(summary.RawSpin, (cell, symbol) => locked.Contains(cell) ? this.Wild : symbol);
				summary.ReelWins = this.LineWins(played, betPerLine, lines).ToArray();
				summary.RainbowFeature = this.RainbowFeature(summary.RawSpin, totalBet, random);
				summary.RainbowTriggered = summary.RainbowFeature != null;
				summary.TotalWonThisRound = summary.ReelWins.Sum(w => w.Prize) + (summary.RainbowTriggered ? summary.RainbowFeature.TotalWon : 0);
				summary.SymbolsUnlocked = summary.ReelWins.Any(w => locked.Overlaps(this.Cells(w.Configuration, s => s != "*")));
				if (summary.SymbolsUnlocked)
					locked.Clear();
				return summary;
			}, (summary, room) =>
			{
				summary.RetriggerWon = this.CountScatters(summary.RawSpin) >= this.ScattersForFreeSpins && this.RetriggerSpins <= room;
				summary.SpinsWon = summary.RetriggerWon ? this.RetriggerSpins : 0;
				return (int)summary.SpinsWon;
			}).ToArray();
		}

		/// <summary>
		/// A RAINBOW with pots in view: the prize configuration shows both ("*" elsewhere), and each pot, reel by reel,
		/// pays a drawn multiple of the bet. Null without them.
		/// </summary>
		public RainbowFeatureInfo RainbowFeature(Reel[] reels, long totalBet, Random random)
		{
			Reel[] config = this.Map(reels, (cell, symbol) => symbol == Rainbow || symbol == PotOfGold ? symbol : "*");
			List<int> pots = this.Cells(config, s => s == PotOfGold);
			if (pots.Count == 0 || this.Cells(config, s => s == Rainbow).Count == 0)
				return null;
			PotOfGoldInfo[] picks = pots.Select(c => new PotOfGoldInfo { Position = c, Prize = this.PotPrizes[random.Next(this.PotPrizes.Length)] * totalBet }).ToArray();
			return new RainbowFeatureInfo { PrizesConfig = config, NumberOfPrizes = picks.Length, Picks = picks, TotalWon = picks.Sum(p => p.Prize) };
		}
	}
}
