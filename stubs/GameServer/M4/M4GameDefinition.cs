// Stand-in for the M4 game service: one game's definition (reel strips, lines, pay table, bets) and
// the evaluation of a spin on it.
using System;
using System.Collections.Generic;
using System.Linq;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class M4GameDefinition
	{
		public string Id;
		public string GameType = "LINED_GAME";
		public int Rows = 3;
		public string[][] Strips;
		public LinesArtifact Lines;
		/// <summary>Symbol to its line prizes per line bet, index = number of symbols in a row.</summary>
		public Dictionary<string, long[]> Pays = new Dictionary<string, long[]>();
		public string Wild = "WILD";
		public string Scatter = "SCATTER";
		/// <summary>Scatter prizes per total bet, index = scatters on the reels.</summary>
		public long[] ScatterPays = new long[0];
		public int ScattersForFreeSpins = 3;
		public int FreeSpinsAwarded;
		/// <summary>Multipliers a WILD may carry in free spins; none: free-spin wilds carry none.</summary>
		public long[] FreeSpinWildMultipliers = new long[0];
		public double[] BetsPerLine = new double[] { 1 };
		public double DefaultBet = 1;
		/// <summary>The features a feature-only game lists (list_features); its client runs the first as its spin.</summary>
		public CanPlayFeatureMessage[] Features = new CanPlayFeatureMessage[0];
		/// <summary>The client's form of a feature run: a game's own may carry more (its state data).</summary>
		public Type FeatureRunRequestType = typeof(FeatureRunRequest);

		/// <summary>What init sends: the strips, lines and bets (line games map each bet to itself).</summary>
		public SimpleGameArtifact ToArtifact()
		{
			SimpleGameArtifact game = new SimpleGameArtifact();
			game.GenesisId = this.Id;
			game.GameType = this.GameType;
			game.Symbols = this.Strips.SelectMany(s => s).Distinct().ToList();
			game.NumberOfLines = this.Lines.NumberOfLines;
			game.Lines = this.Lines;
			game.Config = new GameConfigArtifact();
			game.Config.DefaultBet = this.DefaultBet;
			game.Config.Wilds.Add(this.Wild);
			game.Config.Scatters.Add(this.Scatter);
			foreach (double bet in this.BetsPerLine)
				game.Config.BetMultipliers[bet] = bet;
			game.Reels = new ReelsArtifact();
			game.Reels.Rows = this.Rows;
			game.Reels.Columns = this.Strips.Length;
			game.Reels.Reels = new List<ReelArtifact>();
			for (int r = 0; r < this.Strips.Length; r++)
			{
				ReelArtifact reel = new ReelArtifact();
				reel.Number = r;
				for (int p = 0; p < this.Strips[r].Length; p++)
					reel.Elements.Add(new ReelElementArtifact { Position = p, Symbol = this.Strips[r][p] });
				game.Reels.Reels.Add(reel);
			}
			return game;
		}

		/// <summary>
		/// One paid spin, as the client reads its spin_result: random stops, their line and scatter wins, and the
		/// free spins its scatters award, played at once into the bonus data. A game with its own rules overrides it.
		/// </summary>
		public virtual JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);

			SpinResult result = new SpinResult();
			result.Reels = this.DrawReels(random);
			result.ReelWins = this.LineWins(result.Reels, betPerLine, lines).ToArray();
			ScatterWin scatter = this.ScatterWin(result.Reels, totalBet);
			result.ScatterWins = scatter == null ? new ScatterWin[0] : new ScatterWin[] { scatter };
			result.TotalLineWins = result.ReelWins.Sum(w => w.Prize);
			result.TotalScatterWins = result.ScatterWins.Sum(w => w.Prize);

			JObject properties = null;
			if (this.FreeSpinsAwarded > 0 && this.CountScatters(result.Reels) >= this.ScattersForFreeSpins)
			{
				List<StandardSpinSummary> summaries = new List<StandardSpinSummary>();
				List<long[]> wildMultipliers = new List<long[]>();
				int left = this.FreeSpinsAwarded;
				// Retriggers add spins while the run stays within the cap, which keeps it finite.
				while (left > 0)
				{
					left--;
					StandardSpinSummary summary = new StandardSpinSummary();
					summary.SpinNumber = summaries.Count + 1;
					summary.Reels = this.DrawReels(random);
					wildMultipliers.Add(this.DrawWildMultipliers(summary.Reels, random));
					summary.LineWins = this.LineWins(summary.Reels, betPerLine, lines, wildMultipliers[wildMultipliers.Count - 1]).ToArray();
					ScatterWin freeScatter = this.ScatterWin(summary.Reels, totalBet);
					summary.ScatterWins = freeScatter == null ? new ScatterWin[0] : new ScatterWin[] { freeScatter };
					summary.TotalWonThisRound = summary.LineWins.Sum(w => w.Prize) + summary.ScatterWins.Sum(w => w.Prize);
					if (this.CountScatters(summary.Reels) >= this.ScattersForFreeSpins && summaries.Count + 1 + left + this.FreeSpinsAwarded <= 10 * this.FreeSpinsAwarded)
					{
						summary.CausedRetrigger = true;
						summary.RetriggerAmount = this.FreeSpinsAwarded;
						left += this.FreeSpinsAwarded;
					}
					summaries.Add(summary);
				}
				long bonusWin = summaries.Sum(s => s.TotalWonThisRound);
				result.TotalBonusWins = bonusWin;
				result.Bonus = new BonusRound { TotalBonusWinThisRound = bonusWin };
				result.Bonus.BonusData = new BonusData[] { new BonusData { BonusType = "FreeSpins", TotalBonusWin = bonusWin, FeatureId = 1 } };
				FreeSpinProperties free = new FreeSpinProperties { FreeSpins = this.FreeSpinsAwarded, Multiplier = 1, FreeSpinsPlayed = 0, SpinSummaries = summaries.ToArray() };
				properties = JObject.FromObject(free, M4GameService.Serializer());
				for (int i = 0; i < summaries.Count; i++)
					if (wildMultipliers[i] != null)
						properties["spin_summaries"][i]["wild_multiplers"] = new JArray(wildMultipliers[i]);
			}
			result.TotalWin = result.TotalLineWins + result.TotalScatterWins + result.TotalBonusWins;

			JObject json = JObject.FromObject(result, M4GameService.Serializer());
			if (properties != null)
				json["bonus"]["bonus_data"][0]["properties"] = properties;
			return json;
		}

		/// <summary>A feature the client runs (run_feature) on a spin already paid for: by default it plays that spin again, free.</summary>
		public virtual JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			return this.Play(request, totalBet, random);
		}

		/// <summary>What a result adds to the balance: its total win (a game whose feature results count wins paid before overrides it).</summary>
		public virtual long Payout(JObject result, FeatureRunRequest run)
		{
			return (long)result["total_win"];
		}

		/// <summary>The reels a development spin names (M4GameService sets them for its play); the next draw shows them.</summary>
		public Reel[] Forced;

		/// <summary>The player's last result of this game (M4GameService sets it for its play), for a game whose state carries over.</summary>
		public JObject LastResult;

		/// <summary>Random stops: each reel shows Rows symbols from its stop down, wrapping; ReelPosition is one-based.</summary>
		public Reel[] DrawReels(Random random)
		{
			if (this.Forced != null)
			{
				Reel[] forced = this.Forced;
				this.Forced = null;
				return forced;
			}
			Reel[] reels = new Reel[this.Strips.Length];
			for (int r = 0; r < reels.Length; r++)
			{
				string[] strip = this.Strips[r];
				int stop = random.Next(strip.Length);
				reels[r] = new Reel { Position = r, Symbols = new ReelSymbol[this.Rows] };
				for (int row = 0; row < this.Rows; row++)
				{
					int at = (stop + row) % strip.Length;
					reels[r].Symbols[row] = new ReelSymbol { Index = row, Symbol = strip[at], ReelPosition = at + 1 };
				}
			}
			return reels;
		}

		/// <summary>Left-to-right line wins; the wild stands for any symbol but the scatter.</summary>
		public List<PaylineData> LineWins(Reel[] reels, long betPerLine, int lines, long[] wildMultipliers = null)
		{
			List<PaylineData> wins = new List<PaylineData>();
			foreach (SingleLineArtifact line in this.Lines.Lines.Where(l => l.LineNumber <= lines))
			{
				string[] rows = line.LineDefinition.Replace(" ", "").Split('|');
				string[] symbols = new string[reels.Length];
				int[] rowOf = new int[reels.Length];
				for (int c = 0; c < reels.Length; c++)
				{
					rowOf[c] = Array.FindIndex(rows, s => s[c] == '1');
					symbols[c] = reels[c].Symbols[rowOf[c]].Symbol;
				}
				string paying = symbols.FirstOrDefault(s => s != this.Wild) ?? this.Wild;
				if (paying == this.Scatter)
					continue;
				int count = 0;
				while (count < symbols.Length && (symbols[count] == paying || symbols[count] == this.Wild))
					count++;
				long prize = this.Prize(paying, count) * betPerLine;
				// A run of wilds alone may pay more as wilds than as the symbol after them.
				int wilds = 0;
				while (wilds < symbols.Length && symbols[wilds] == this.Wild)
					wilds++;
				bool wildWin = false;
				if (this.Prize(this.Wild, wilds) * betPerLine > prize)
				{
					paying = this.Wild;
					count = wilds;
					prize = this.Prize(this.Wild, wilds) * betPerLine;
					wildWin = true;
				}
				// Each WILD's multiplier (listed column by column) multiplies the wins through it.
				for (int c = 0; wildMultipliers != null && c < count; c++)
					if (symbols[c] == this.Wild)
						prize *= wildMultipliers[reels.Take(c).Sum(r => r.Symbols.Count(s => s.Symbol == this.Wild)) + reels[c].Symbols.Take(rowOf[c]).Count(s => s.Symbol == this.Wild)];
				if (prize <= 0)
					continue;
				PaylineData win = new PaylineData { Symbol = paying, OfKind = count, Prize = prize, WildWin = wildWin, LineNumber = line.LineNumber };
				win.LineConfig = symbols.Select((s, c) => c < count ? s : "*").ToArray();
				win.FullLineConfig = symbols;
				win.Configuration = new Reel[reels.Length];
				for (int c = 0; c < reels.Length; c++)
				{
					win.Configuration[c] = new Reel { Position = c, Symbols = new ReelSymbol[this.Rows] };
					for (int row = 0; row < this.Rows; row++)
						win.Configuration[c].Symbols[row] = new ReelSymbol { Index = row, Symbol = (c < count && row == rowOf[c]) ? symbols[c] : "*", ReelPosition = reels[c].Symbols[row].ReelPosition };
				}
				wins.Add(win);
			}
			return wins;
		}

		/// <summary>A free spin's draw of one multiplier per WILD on the reels, column by column; null when the game has none.</summary>
		public long[] DrawWildMultipliers(Reel[] reels, Random random)
		{
			if (this.FreeSpinWildMultipliers.Length == 0)
				return null;
			return reels.SelectMany(r => r.Symbols).Where(s => s.Symbol == this.Wild).Select(s => this.FreeSpinWildMultipliers[random.Next(this.FreeSpinWildMultipliers.Length)]).ToArray();
		}

		public int CountScatters(Reel[] reels)
		{
			return reels.Sum(r => r.Symbols.Count(s => s.Symbol == this.Scatter));
		}

		public ScatterWin ScatterWin(Reel[] reels, long totalBet)
		{
			int count = this.CountScatters(reels);
			long prize = (count < this.ScatterPays.Length ? this.ScatterPays[count] : 0) * totalBet;
			if (prize <= 0)
				return null;
			return new ScatterWin { Symbol = this.Scatter, OfKind = count, Prize = prize, Configuration = reels };
		}

		long Prize(string symbol, int count)
		{
			long[] pays;
			if (!this.Pays.TryGetValue(symbol, out pays) || count >= pays.Length)
				return 0;
			return pays[count];
		}
	}
}
