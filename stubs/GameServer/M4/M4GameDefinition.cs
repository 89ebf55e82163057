// Stand-in for the M4 game service: one game's definition (reel strips, lines, pay table, bets) and
// the evaluation of a spin on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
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

		public M4GameDefinition()
		{
		}

		/// <summary>A game of the id on the lines, its reel strips written one a string with their symbols apart by spaces.</summary>
		public M4GameDefinition(string id, LinesArtifact lines, params string[] strips)
		{
			this.Id = id;
			this.Lines = lines;
			this.Strips = StripsOf(strips);
		}

		/// <summary>Reel strips written one a string, their symbols apart by spaces.</summary>
		protected static string[][] StripsOf(params string[] strips)
		{
			return strips.Select(s => s.Split(' ')).ToArray();
		}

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
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			SpinResult result = this.LineSpin(betPerLine, lines, totalBet, random);
			if (this.FreeSpinsAwarded <= 0 || this.CountScatters(result.Reels) < this.ScattersForFreeSpins)
				return Answer(result);
			List<long[]> wildMultipliers = new List<long[]>();
			// Retriggers add spins while the run stays within the cap.
			List<StandardSpinSummary> summaries = this.FreeSpinRun(this.FreeSpinsAwarded, n => this.FreeSpin(n, betPerLine, lines, totalBet, random, wildMultipliers),
				(summary, room) => this.Retrigger(summary, summary.Reels, this.FreeSpinsAwarded, room));
			JObject properties = FreeSpinsJson(this.FreeSpinsAwarded, summaries, (json, i) =>
			{
				if (wildMultipliers[i] != null)
					json["wild_multiplers"] = new JArray(wildMultipliers[i]);
			});
			return Answer(result, "FreeSpins", summaries.Sum(s => s.TotalWonThisRound), properties);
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

		/// <summary>The reels' scatter win, if they have one.</summary>
		public ScatterWin[] ScatterWins(Reel[] reels, long totalBet)
		{
			ScatterWin scatter = this.ScatterWin(reels, totalBet);
			return scatter == null ? new ScatterWin[0] : new ScatterWin[] { scatter };
		}

		long Prize(string symbol, int count)
		{
			long[] pays;
			if (!this.Pays.TryGetValue(symbol, out pays) || count >= pays.Length)
				return 0;
			return pays[count];
		}

		/// <summary>The lines a request plays: those it names, else all of them.</summary>
		protected int LinesOf(SpinRequest request)
		{
			return request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
		}

		/// <summary>The bet on each line: the request's bet when it names its lines, else its bet spread over all of them.</summary>
		protected long BetPerLine(SpinRequest request)
		{
			return request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / this.Lines.NumberOfLines);
		}

		/// <summary>A paid spin's draw, its line wins and (scatters) its scatter win, and their totals.</summary>
		protected SpinResult LineSpin(long betPerLine, int lines, long totalBet, Random random, bool scatters = true)
		{
			SpinResult result = new SpinResult();
			result.Reels = this.DrawReels(random);
			result.ReelWins = this.LineWins(result.Reels, betPerLine, lines).ToArray();
			result.ScatterWins = scatters ? this.ScatterWins(result.Reels, totalBet) : new ScatterWin[0];
			result.TotalLineWins = result.ReelWins.Sum(w => w.Prize);
			result.TotalScatterWins = result.ScatterWins.Sum(w => w.Prize);
			return result;
		}

		/// <summary>A result on the reels of the spin a feature was won on, with no wins of its own.</summary>
		protected static SpinResult FeatureResult(FeatureRunRequest run)
		{
			return new SpinResult { Reels = run.CurrentReels, ReelWins = new PaylineData[0], ScatterWins = new ScatterWin[0] };
		}

		/// <summary>A free spin on the strips: its draw and its wins, each WILD multiplying by the multiplier drawn for it (listed) when the game has them.</summary>
		protected StandardSpinSummary FreeSpin(int number, long betPerLine, int lines, long totalBet, Random random, List<long[]> wildMultipliers = null)
		{
			StandardSpinSummary summary = new StandardSpinSummary { SpinNumber = number, Reels = this.DrawReels(random) };
			long[] multipliers = this.DrawWildMultipliers(summary.Reels, random);
			if (wildMultipliers != null)
				wildMultipliers.Add(multipliers);
			return this.Pay(summary, summary.Reels, summary.Reels, betPerLine, lines, totalBet, multipliers);
		}

		/// <summary>A free spin's line wins on the reels that pay, its scatter win on the reels drawn, and their total.</summary>
		protected T Pay<T>(T summary, Reel[] paying, Reel[] drawn, long betPerLine, int lines, long totalBet, long[] wildMultipliers = null) where T : StandardSpinSummary
		{
			summary.LineWins = this.LineWins(paying, betPerLine, lines, wildMultipliers).ToArray();
			summary.ScatterWins = this.ScatterWins(drawn, totalBet);
			summary.TotalWonThisRound = summary.LineWins.Sum(w => w.Prize) + summary.ScatterWins.Sum(w => w.Prize);
			return summary;
		}

		/// <summary>
		/// Free spins played at once: spin(n) plays the n-th, added(summary, room) gives the spins it adds (its retriggers).
		/// A cap of ten times the spins awarded keeps the run finite: room tells each spin how many more spins the cap has place for.
		/// </summary>
		protected List<T> FreeSpinRun<T>(int awarded, Func<int, T> spin, Func<T, int, int> added)
		{
			List<T> summaries = new List<T>();
			int left = awarded;
			while (left > 0)
			{
				left--;
				T summary = spin(summaries.Count + 1);
				left += added(summary, 10 * awarded - summaries.Count - 1 - left);
				summaries.Add(summary);
			}
			return summaries;
		}

		/// <summary>The spins a free spin's scatters (on the reels given) add, marked on it: more, where they retrigger and the room has place.</summary>
		protected int Retrigger(StandardSpinSummary summary, Reel[] reels, int more, int room)
		{
			if (this.CountScatters(reels) < this.ScattersForFreeSpins || more > room)
				return 0;
			summary.CausedRetrigger = true;
			summary.RetriggerAmount = more;
			return more;
		}

		/// <summary>Free spins' properties (FreeSpinProperties); patch adds to each summary's JSON what the game's client reads there.</summary>
		protected static JObject FreeSpinsJson<T>(long awarded, List<T> summaries, Action<JToken, int> patch = null) where T : StandardSpinSummary
		{
			JObject properties = (JObject)Json(new FreeSpinProperties { FreeSpins = awarded, Multiplier = 1, SpinSummaries = summaries.ToArray() });
			for (int i = 0; patch != null && i < summaries.Count; i++)
				patch(properties["spin_summaries"][i], i);
			return properties;
		}

		/// <summary>The result as the client reads it, with the bonus played on it, if any (its type, win, properties and feature).</summary>
		protected static JObject Answer(SpinResult result, string bonusType = null, long bonusWin = 0, object properties = null, int featureId = 1)
		{
			if (bonusType == null)
				return Answer(result, new BonusData[0], new object[0]);
			return Answer(result, new BonusData[] { new BonusData { BonusType = bonusType, TotalBonusWin = bonusWin, FeatureId = featureId } }, new object[] { properties });
		}

		/// <summary>The result as the client reads it: its bonuses, each with its properties, in its bonus round, their wins in its totals.</summary>
		protected static JObject Answer(SpinResult result, BonusData[] bonuses, object[] properties)
		{
			if (bonuses.Length > 0)
			{
				result.TotalBonusWins = bonuses.Sum(b => b.TotalBonusWin);
				result.Bonus = new BonusRound { TotalBonusWinThisRound = result.TotalBonusWins, BonusData = bonuses };
			}
			result.TotalWin = result.TotalLineWins + result.TotalScatterWins + result.TotalBonusWins;
			JObject json = (JObject)Json(result);
			for (int i = 0; i < properties.Length; i++)
				json["bonus"]["bonus_data"][i]["properties"] = Json(properties[i]);
			return json;
		}

		/// <summary>A value as the client reads it (M4GameService's JSON rules).</summary>
		protected static JToken Json(object value)
		{
			return JToken.FromObject(value, M4GameService.Serializer());
		}

		/// <summary>A key signing the text, as the service signs a spin request.</summary>
		public static string Key(string signed)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(signed)));
		}

		/// <summary>The state a spin hands back: a fresh order and the spin request's key signed under it.</summary>
		protected static StateContainer SignedState(SpinRequest request, Random random)
		{
			string order = random.Next().ToString("x8") + random.Next().ToString("x8");
			return new StateContainer { Order = order, SpinRequestKey = Key(order + request.SignableData()) };
		}

		/// <summary>The features the state offers to play, each signed under its order.</summary>
		protected static void Offer(StateContainer state, params CanPlayFeatureMessage[] features)
		{
			foreach (CanPlayFeatureMessage feature in features)
				feature.Key = Key(state.Order + feature.SignableData());
			state.PlayableFeatures = new PlayableFeatureContainer { PlayableFeatures = features };
		}

		/// <summary>Whether an answer's scatter wins award the feature.</summary>
		protected bool ScattersTrigger(JObject result)
		{
			return result["scatter_wins"].Any(w => (int)w["of_kind"] >= this.ScattersForFreeSpins);
		}

		/// <summary>The reels with each cell (reel * Rows + row, symbol) named by the rule, positions kept.</summary>
		protected Reel[] Map(Reel[] reels, Func<int, string, string> rule)
		{
			return reels.Select((reel, r) => new Reel
			{
				Position = reel.Position,
				Symbols = reel.Symbols.Select((s, row) => new ReelSymbol { Index = s.Index, ReelPosition = s.ReelPosition, Symbol = rule(r * this.Rows + row, s.Symbol) }).ToArray(),
			}).ToArray();
		}

		/// <summary>The cells (reel * Rows + row) whose symbols pass the test, reel by reel.</summary>
		protected List<int> Cells(Reel[] reels, Func<string, bool> test)
		{
			List<int> cells = new List<int>();
			for (int r = 0; r < reels.Length; r++)
				for (int row = 0; row < reels[r].Symbols.Length; row++)
					if (test(reels[r].Symbols[row].Symbol))
						cells.Add(r * this.Rows + row);
			return cells;
		}

		/// <summary>The columns of symbols as reels (no strip positions), with the given cells (reel * Rows + row) showing the symbol.</summary>
		protected Reel[] Mark(string[][] columns, IEnumerable<int> at, string symbol)
		{
			HashSet<int> marked = new HashSet<int>(at);
			return ReelsOf(columns.Select((column, c) => column.Select((s, r) => marked.Contains(c * this.Rows + r) ? symbol : s)));
		}

		/// <summary>Reels showing the columns of symbols (no strip positions).</summary>
		protected static Reel[] ReelsOf(IEnumerable<IEnumerable<string>> columns)
		{
			return columns.Select((column, c) => new Reel { Position = c, Symbols = column.Select((s, r) => new ReelSymbol { Index = r, Symbol = s }).ToArray() }).ToArray();
		}
	}
}
