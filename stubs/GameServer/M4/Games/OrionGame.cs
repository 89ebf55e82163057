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

		public OrionGame()
		{
			this.Id = "ORION_M4_V2";
			this.Rows = 4;
			this.Lines = DefaultLineArtifacts.Four_By_Five_50_Line;
			this.Strips = new string[][]
			{
				"ORION A NINE BULL K TEN SCATTER Q HARE J NINE SCORPION A TEN K Q BULL NINE J HARE TEN SCATTER A K J Q".Split(' '),
				"SCORPION K TEN WILD WILD WILD WILD Q NINE BULL J A HARE TEN SCATTER K ORION Q NINE J BULL TEN A HARE NINE J K".Split(' '),
				"HARE Q NINE ORION J TEN SCATTER A BULL K NINE WILD WILD WILD WILD Q SCORPION TEN J A HARE NINE K ORION BULL TEN Q".Split(' '),
				"BULL J TEN SCORPION A NINE WILD WILD WILD WILD K HARE Q TEN SCATTER J ORION A NINE K BULL TEN Q HARE A NINE J".Split(' '),
				"NINE TEN ORION Q SCATTER K A SCORPION J BULL NINE HARE TEN Q A K BULL J NINE HARE SCATTER TEN ORION".Split(' '),
			};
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
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);

			SpinResult result = new SpinResult();
			result.Reels = this.DrawReels(random);
			result.ReelWins = this.LineWins(result.Reels, betPerLine, lines).ToArray();
			result.ScatterWins = this.ScatterWins(result.Reels, totalBet);
			result.TotalLineWins = result.ReelWins.Sum(w => w.Prize);
			result.TotalScatterWins = result.ScatterWins.Sum(w => w.Prize);

			if (this.CountScatters(result.Reels) >= this.ScattersForFreeSpins)
			{
				List<OrionSpinSummary> summaries = new List<OrionSpinSummary>();
				int left = this.FreeSpinsAwarded;
				while (left > 0)
				{
					left--;
					OrionSpinSummary summary = new OrionSpinSummary();
					summary.SpinNumber = summaries.Count + 1;
					summary.Reels = this.DrawReels(random);
					summary.WildPositions = this.WildPositions(summary.Reels);
					Reel[] slid = this.Slid(summary.WildPositions);
					summary.LineWins = this.LineWins(slid, betPerLine, lines).ToArray();
					summary.ScatterWins = this.ScatterWins(slid, totalBet);
					summary.TotalWonThisRound = summary.LineWins.Sum(w => w.Prize) + summary.ScatterWins.Sum(w => w.Prize);
					// Retriggers add spins (the client adds 8 for each) up to a cap that keeps a run of them finite.
					if (this.CountScatters(slid) >= this.ScattersForFreeSpins && summaries.Count + 1 + left + this.FreeSpinsAwarded <= 10 * this.FreeSpinsAwarded)
					{
						summary.CausedRetrigger = true;
						left += this.FreeSpinsAwarded;
					}
					summaries.Add(summary);
				}
				long bonusWin = summaries.Sum(s => s.TotalWonThisRound);
				result.TotalBonusWins = bonusWin;
				result.Bonus = new BonusRound { TotalBonusWinThisRound = bonusWin };
				result.Bonus.BonusData = new BonusData[] { new BonusData { BonusType = "FreeSpins", TotalBonusWin = bonusWin, FeatureId = 1 } };
				JObject properties = JObject.FromObject(new FreeSpinProperties { FreeSpins = this.FreeSpinsAwarded, Multiplier = 1, SpinSummaries = summaries.ToArray() }, M4GameService.Serializer());
				result.TotalWin = result.TotalLineWins + result.TotalScatterWins + bonusWin;
				JObject json = JObject.FromObject(result, M4GameService.Serializer());
				json["bonus"]["bonus_data"][0]["properties"] = properties;
				return json;
			}
			result.TotalWin = result.TotalLineWins + result.TotalScatterWins;
			return JObject.FromObject(result, M4GameService.Serializer());
		}

		/// <summary>
		/// The drawn reels with, on each reel whose WILDs touch the top or bottom row without filling it, every other
		/// cell marked Replace: the stack slides over them.
		/// </summary>
		public Reel[] WildPositions(Reel[] reels)
		{
			return reels.Select(reel =>
			{
				int wilds = reel.Symbols.Count(s => s.Symbol == this.Wild);
				bool cut = wilds > 0 && wilds < this.Rows && (reel.Symbols[0].Symbol == this.Wild || reel.Symbols[this.Rows - 1].Symbol == this.Wild);
				return new Reel
				{
					Position = reel.Position,
					Symbols = reel.Symbols.Select(s => new ReelSymbol { Index = s.Index, ReelPosition = s.ReelPosition, Symbol = cut && s.Symbol != this.Wild ? Replace : s.Symbol }).ToArray(),
				};
			}).ToArray();
		}

		/// <summary>The reels as the slides leave them: each Replace cell is a WILD.</summary>
		Reel[] Slid(Reel[] wildPositions)
		{
			return wildPositions.Select(reel => new Reel
			{
				Position = reel.Position,
				Symbols = reel.Symbols.Select(s => new ReelSymbol { Index = s.Index, ReelPosition = s.ReelPosition, Symbol = s.Symbol == Replace ? this.Wild : s.Symbol }).ToArray(),
			}).ToArray();
		}

		ScatterWin[] ScatterWins(Reel[] reels, long totalBet)
		{
			ScatterWin scatter = this.ScatterWin(reels, totalBet);
			return scatter == null ? new ScatterWin[0] : new ScatterWin[] { scatter };
		}
	}
}
