// Stand-in for the M4 game service: the I011 (Gumball) game, a feature-only game. Each spin is the run of its one
// feature (feature_only_game/run_feature): the gumball machine drops a ball, drawn while balls are left (their count
// comes back in the client's state data), the reels are drawn and paid, and the ball's feature plays on them: a
// multiplier of the line wins, random WILDs, a symbol upgraded, a credit prize, or free games, each of which drops a
// ball of its own (a free-games ball among them adds as many again). The free games empty the machine; it refills.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using EVDALIX.Games.I0.I011;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class GumballGame : M4GameDefinition
	{
		public const string Runner = "com.genesis.m4.ext.gumball.v1.GumballRunner";
		public const long Gumballs = 332;
		/// <summary>The balls (the client's BonusState names) and their weights.</summary>
		public static readonly Dictionary<string, int> Balls = new Dictionary<string, int>
		{
			{ "BLANK", 50 }, { "RANDOM_MULTIPLIER", 10 }, { "FREE_GAMES", 8 }, { "RANDOM_WILDS", 12 }, { "RANDOM_SYMBOL_UPGRADE", 10 }, { "LARGE_CREDIT_PRIZE", 10 },
		};
		public long[] Multipliers = { 2, 3, 5 };
		/// <summary>Credit prizes, per total bet.</summary>
		public long[] CreditPrizes = { 2, 5, 10 };
		public int FreeGames = 8;
		/// <summary>The symbols an upgrade may turn, and those it turns them into.</summary>
		public string[] Upgraded = { "N", "T", "J", "Q", "K", "A" };
		public string[] UpgradedTo = { "PIC1", "PIC2", "PIC3", "PIC4" };

		public GumballGame()
		{
			this.Id = "GUMBALL_M4_V1_RECORDER";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			this.Strips = new string[][]
			{
				Strip("PIC1 A N PIC2 K T SCATTER Q PIC3 J N PIC4 A T WILD K Q PIC2 N J PIC3 T A"),
				Strip("PIC4 K T WILD Q N PIC2 J A PIC3 T SCATTER K PIC1 Q N J PIC2 T A PIC3 N K"),
				Strip("PIC3 Q N PIC1 J T SCATTER A PIC2 K N WILD Q PIC4 T J A PIC3 N K PIC2 T Q"),
				Strip("PIC2 J T PIC4 A N WILD K PIC3 Q T SCATTER J PIC1 A N K PIC2 T Q PIC3 N J"),
				Strip("N T PIC1 Q SCATTER K A PIC4 J WILD PIC2 N PIC3 T Q A K PIC2 J N PIC3 T PIC1"),
			};
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD", new long[] { 0, 0, 10, 100, 500, 2000 } },
				{ "PIC1", new long[] { 0, 0, 2, 50, 200, 1000 } },
				{ "PIC2", new long[] { 0, 0, 0, 40, 150, 500 } },
				{ "PIC3", new long[] { 0, 0, 0, 30, 100, 300 } },
				{ "PIC4", new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "A",    new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "K",    new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "Q",    new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "J",    new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "T",    new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "N",    new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 };
			this.DefaultBet = 1;
			this.FeatureRunRequestType = typeof(GumballFeatureRunRequest);
			CanPlayFeatureMessage feature = new CanPlayFeatureMessage { Parent = 1, FeatureRunner = Runner, PlayerChoices = new string[0] };
			feature.Key = Key(feature.SignableData());
			this.Features = new CanPlayFeatureMessage[] { feature };
		}

		static string[] Strip(string symbols)
		{
			return symbols.Split(' ');
		}

		static string Key(string signed)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(signed)));
		}

		/// <summary>A ball by the weights; without free games once the free games have run long.</summary>
		string DrawBall(Random random, bool freeGames)
		{
			List<KeyValuePair<string, int>> balls = Balls.Where(b => freeGames || b.Key != "FREE_GAMES").ToList();
			int draw = random.Next(balls.Sum(b => b.Value));
			foreach (KeyValuePair<string, int> ball in balls)
			{
				if (draw < ball.Value)
					return ball.Key;
				draw -= ball.Value;
			}
			return "BLANK";
		}

		/// <summary>The spin: its ball, its round and, for a free-games ball, the free games, as the client reads them.</summary>
		public override JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			GumballFeatureRunRequest gumball = run as GumballFeatureRunRequest;
			string count;
			long left = (gumball != null && gumball.StateData != null && gumball.StateData.TryGetValue(Runner, out count)) ? long.Parse(count) : Gumballs;
			string ball = this.DrawBall(random, true);
			GumballSpinSummary round = this.Round(ball, request, totalBet, random);
			long next = (ball == "FREE_GAMES" || left <= 1) ? Gumballs : left - 1;

			GumballSpinResponse response = new GumballSpinResponse { Reels = round.Reels, Paylines = round.Paylines, ScatterWins = round.ScatterWins, GumballsLeft = left - 1, PickedGumball = ball };
			BonusData pick = new BonusData { BonusType = "GUMBALL", FeatureId = 1 };
			JObject nested = null;
			long freeWin = 0;
			if (ball == "FREE_GAMES")
			{
				List<GumballSpinSummary> games = new List<GumballSpinSummary>();
				int toPlay = this.FreeGames;
				while (toPlay > 0)
				{
					toPlay--;
					// A free-games ball adds as many games again, while the round is short.
					GumballSpinSummary game = this.Round(this.DrawBall(random, games.Count + toPlay < 4 * this.FreeGames), request, totalBet, random);
					game.SpinNumber = games.Count + 1;
					if (game.FeatureWon == "FREE_GAMES")
					{
						game.CausedRetrigger = true;
						toPlay += this.FreeGames;
					}
					games.Add(game);
				}
				freeWin = games.Sum(g => g.TotalWinThisRound);
				JObject free = new JObject(new JProperty("rounds_to_run", this.FreeGames), new JProperty("spin_summaries", new JArray(games.Select(g => JObject.FromObject(g, M4GameService.Serializer())))));
				nested = JObject.FromObject(new BonusData { BonusType = "GUMBALL_FREE_SPIN_BONUS", TotalBonusWin = freeWin, FeatureId = 2 }, M4GameService.Serializer());
				nested["properties"] = free;
			}
			else if (ball != "BLANK")
			{
				nested = JObject.FromObject(new BonusData { BonusType = ball, FeatureId = 2 }, M4GameService.Serializer());
				nested["properties"] = JObject.FromObject((object)round.RandomWilds ?? (object)round.RandomSymbolUpgrade ?? (object)round.RandomMultiplier ?? round.LargeCreditPrize, M4GameService.Serializer());
			}
			pick.TotalBonusWin = freeWin;

			SpinResult result = new SpinResult { TotalLineWins = round.Paylines.Sum(w => w.Prize), TotalScatterWins = round.ScatterWins.Sum(w => w.Prize), TotalBonusWins = freeWin };
			result.TotalWin = round.TotalWinThisRound + freeWin;
			result.Bonus = new BonusRound { TotalBonusWinThisRound = freeWin, BonusData = new BonusData[] { pick } };
			JObject json = JObject.FromObject(result, M4GameService.Serializer());
			JObject data = (JObject)json["bonus"]["bonus_data"][0];
			data["properties"] = JObject.FromObject(response, M4GameService.Serializer());
			if (nested != null)
				data["nested_bonuses"] = new JArray(nested);

			// The next run's state: the balls left (the client sends it back as its state data), and the request.
			CanPlayFeatureMessage feature = new CanPlayFeatureMessage { Parent = 1, FeatureRunner = Runner, PlayerChoices = new string[] { next.ToString() } };
			feature.Key = Key(run.Order + feature.SignableData());
			StateContainer state = new StateContainer { Order = run.Order, SpinRequestKey = request.Key, PlayableFeatures = new PlayableFeatureContainer { PlayableFeatures = new CanPlayFeatureMessage[] { feature } } };
			JObject stateJson = JObject.FromObject(state, M4GameService.Serializer());
			stateJson["state_data"] = new JObject(new JProperty(Runner, next.ToString()));
			stateJson["spin_request"] = JObject.FromObject(request, M4GameService.Serializer());
			json["state"] = stateJson;
			return json;
		}

		/// <summary>One round of reels and its ball's feature: the cells it changes, its wins and its data.</summary>
		GumballSpinSummary Round(string ball, SpinRequest request, long totalBet, Random random)
		{
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);
			GumballSpinSummary round = new GumballSpinSummary { FeatureWon = ball, Reels = this.DrawReels(random) };
			string[][] cells = round.Reels.Select(r => r.Symbols.Select(s => s.Symbol).ToArray()).ToArray();
			Reel[] played = round.Reels;
			long prize = 0;
			switch (ball)
			{
				case "RANDOM_WILDS":
				{
					int[] wilds = Enumerable.Range(0, cells.Length * this.Rows).Where(i => cells[i / this.Rows][i % this.Rows] != this.Scatter && cells[i / this.Rows][i % this.Rows] != this.Wild).OrderBy(i => random.Next()).Take(1 + random.Next(3)).ToArray();
					played = this.Mark(cells, wilds, this.Wild);
					round.RandomWilds = new GumballAddedWildsBonusData { NumberOfRandomWilds = wilds.Length, SymbolsToReplace = this.Mark(cells, wilds, "Replace"), SubstitutedReels = played };
					break;
				}
				case "RANDOM_SYMBOL_UPGRADE":
				{
					string[] shown = this.Upgraded.Where(s => cells.Any(c => c.Contains(s))).ToArray();
					string from = shown.Length > 0 ? shown[random.Next(shown.Length)] : this.Upgraded[0];
					int[] upgraded = Enumerable.Range(0, cells.Length * this.Rows).Where(i => cells[i / this.Rows][i % this.Rows] == from).ToArray();
					GumballSymbolUpgradeBonusData upgrade = new GumballSymbolUpgradeBonusData { SymbolToUpgrade = from, SymbolToChangeTo = this.UpgradedTo[random.Next(this.UpgradedTo.Length)] };
					played = this.Mark(cells, upgraded, upgrade.SymbolToChangeTo);
					upgrade.ReplacedConfiguration = this.Mark(cells, upgraded, "Replace");
					upgrade.ReplacedReels = played;
					round.RandomSymbolUpgrade = upgrade;
					break;
				}
				case "LARGE_CREDIT_PRIZE":
					prize = this.CreditPrizes[random.Next(this.CreditPrizes.Length)] * totalBet;
					round.LargeCreditPrize = new GumballCreditPrizeBonusData { Prize = prize };
					break;
				case "RANDOM_MULTIPLIER":
					round.RandomMultiplier = new GumballMultiplierBonusData { Multiplier = this.Multipliers[random.Next(this.Multipliers.Length)] };
					break;
			}
			round.Paylines = this.LineWins(played, betPerLine, lines).ToArray();
			foreach (PaylineData win in round.Paylines)
				win.Prize *= round.RandomMultiplier != null ? round.RandomMultiplier.Multiplier : 1;
			if (round.RandomWilds != null)
				round.RandomWilds.PaylineData = round.Paylines;
			if (round.RandomSymbolUpgrade != null)
				round.RandomSymbolUpgrade.PaylineData = round.Paylines;
			ScatterWin scatter = this.ScatterWin(round.Reels, totalBet);
			round.ScatterWins = scatter == null ? new ScatterWin[0] : new ScatterWin[] { scatter };
			round.TotalWinThisRound = round.Paylines.Sum(w => w.Prize) + round.ScatterWins.Sum(w => w.Prize) + prize;
			return round;
		}

		/// <summary>The cells as reels, with the given cells (reel times rows plus row) showing the symbol.</summary>
		Reel[] Mark(string[][] cells, IEnumerable<int> at, string symbol)
		{
			HashSet<int> marked = new HashSet<int>(at);
			return cells.Select((column, c) => new Reel { Position = c, Symbols = column.Select((s, r) => new ReelSymbol { Index = r, Symbol = marked.Contains(c * this.Rows + r) ? symbol : s }).ToArray() }).ToArray();
		}
	}
}
