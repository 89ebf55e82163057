// Stand-in for the M4 game service: I008 Mystic (MYSTICMONK_M4_V1_RECORDER), 5 reels of 3 rows on 25 lines. Three
// scatters offer its feature: the player picks one of the pictures (run_feature with the choice), and in its free
// spins that picture plays as a wild; every WILD and every picked picture that lands stays locked for the rest of the
// run. Each spin carries the state the client sends back (its spin key) and, on a trigger, the feature to play.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0.I008;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class MysticGame : M4GameDefinition
	{
		/// <summary>The behaviour the choices are for, and the pictures offered; the client reads them as "prefix:PIC1;PIC2;PIC3;".</summary>
		public const string ChoicePrefix = "SubSymbolStickyWildBehaviour";
		public string[] Choices = { "PIC1", "PIC2", "PIC3" };
		public int FeatureFreeSpins = 8;

		public MysticGame()
		{
			this.Id = "MYSTICMONK_M4_V1_RECORDER";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			this.Strips = new string[][]
			{
				"PIC1 A TEN PIC4 K SCATTER Q PIC2 J TEN PIC3 A K WILD Q J PIC4 TEN PIC1 A K PIC2 Q J".Split(' '),
				"PIC2 K Q WILD J TEN PIC1 A PIC3 SCATTER K PIC4 Q J TEN A PIC1 K Q PIC2 J TEN A".Split(' '),
				"PIC3 Q TEN PIC1 J A SCATTER K PIC4 Q WILD TEN PIC2 J A K PIC3 Q TEN J A K".Split(' '),
				"PIC4 J A PIC2 TEN K WILD Q PIC1 J SCATTER A PIC3 K TEN Q PIC4 J A K TEN Q".Split(' '),
				"PIC1 TEN K PIC3 Q SCATTER A PIC2 J WILD PIC4 TEN K Q A J TEN K Q A J".Split(' '),
			};
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD", new long[] { 0, 0, 10, 100, 400, 1500 } },
				{ "PIC1", new long[] { 0, 0, 2, 40, 150, 600 } },
				{ "PIC2", new long[] { 0, 0, 0, 30, 100, 400 } },
				{ "PIC3", new long[] { 0, 0, 0, 25, 80, 300 } },
				{ "PIC4", new long[] { 0, 0, 0, 20, 60, 200 } },
				{ "A",    new long[] { 0, 0, 0, 10, 40, 120 } },
				{ "K",    new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "Q",    new long[] { 0, 0, 0, 5, 25, 80 } },
				{ "J",    new long[] { 0, 0, 0, 5, 20, 60 } },
				{ "TEN",  new long[] { 0, 0, 0, 5, 15, 50 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
			this.DefaultBet = 1;
		}

		/// <summary>The line game's spin with its state: a fresh spin key, and on three scatters the pick to play.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			JObject json = base.Play(request, totalBet, random);
			StateContainer state = this.State(random);
			if (json["scatter_wins"].Any(w => (int)w["of_kind"] >= this.ScattersForFreeSpins))
			{
				CanPlayFeatureMessage pick = new CanPlayFeatureMessage { FeatureRunner = ChoicePrefix, PlayerChoices = new string[] { ChoicePrefix + ":" + string.Concat(this.Choices.Select(c => c + ";")) } };
				state.PlayableFeatures = new PlayableFeatureContainer { PlayableFeatures = new CanPlayFeatureMessage[] { pick } };
			}
			json["state"] = JObject.FromObject(state, M4GameService.Serializer());
			return json;
		}

		/// <summary>The picked feature: its free spins, played at once into the bonus data (MysticFreeSpinProperties).</summary>
		public override JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			string picked = run.FeatureToPlay.PlayerChoices[0].Split(':')[1];
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);
			Dictionary<int, string> locked = new Dictionary<int, string>();
			List<MysticSpinSummary> summaries = new List<MysticSpinSummary>();
			int left = this.FeatureFreeSpins;
			while (left > 0 && summaries.Count < 10 * this.FeatureFreeSpins)
			{
				left--;
				Reel[] reels = this.DrawReels(random);
				for (int c = 0; c < reels.Length; c++)
					for (int row = 0; row < this.Rows; row++)
					{
						ReelSymbol cell = reels[c].Symbols[row];
						if (locked.ContainsKey(c * this.Rows + row))
							cell.Symbol = locked[c * this.Rows + row];
						else if (cell.Symbol == this.Wild || cell.Symbol == picked)
							locked[c * this.Rows + row] = cell.Symbol;
					}
				// The picked picture pays as a wild.
				Reel[] asWild = reels.Select(r => new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, ReelPosition = s.ReelPosition, Symbol = s.Symbol == picked ? this.Wild : s.Symbol }).ToArray() }).ToArray();
				MysticSpinSummary summary = new MysticSpinSummary { SpinNumber = summaries.Count + 1, Symbol = picked };
				summary.LineWins = this.LineWins(asWild, betPerLine, lines).ToArray();
				ScatterWin scatter = this.ScatterWin(reels, totalBet);
				summary.ScatterWins = scatter == null ? new ScatterWin[0] : new ScatterWin[] { scatter };
				summary.TotalWonThisRound = summary.LineWins.Sum(w => w.Prize) + summary.ScatterWins.Sum(w => w.Prize);
				if (this.CountScatters(reels) >= this.ScattersForFreeSpins)
				{
					summary.CausedRetrigger = true;
					summary.RetriggerAmount = this.FeatureFreeSpins;
					left += this.FeatureFreeSpins;
				}
				// Its columns and rows count from one (the client takes one off to lock them); the cells the picture
				// stands on are its symbols to substitute, "*" elsewhere.
				summary.Reels = reels.Select(r => new Reel { Position = r.Position + 1, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index + 1, ReelPosition = s.ReelPosition, Symbol = s.Symbol }).ToArray() }).ToArray();
				summary.SymbolsToSub = summary.Reels.Select(r => new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, ReelPosition = s.ReelPosition, Symbol = s.Symbol == picked ? picked : "*" }).ToArray() }).ToArray();
				summaries.Add(summary);
			}

			long bonusWin = summaries.Sum(s => s.TotalWonThisRound);
			SpinResult result = new SpinResult { Reels = run.CurrentReels, ReelWins = new PaylineData[0], ScatterWins = new ScatterWin[0], TotalBonusWins = bonusWin, TotalWin = bonusWin, State = this.State(random) };
			result.Bonus = new BonusRound { TotalBonusWinThisRound = bonusWin };
			result.Bonus.BonusData = new BonusData[] { new BonusData { BonusType = "FreeSpins", TotalBonusWin = bonusWin, FeatureId = 1 } };
			MysticFreeSpinProperties free = new MysticFreeSpinProperties { FreeSpins = this.FeatureFreeSpins, Multiplier = 1, SpinSummaries = summaries.ToArray() };
			JObject json = JObject.FromObject(result, M4GameService.Serializer());
			json["bonus"]["bonus_data"][0]["properties"] = JObject.FromObject(free, M4GameService.Serializer());
			return json;
		}

		/// <summary>The state a spin hands back: the key the client sends with its next spin, and the order a feature runs under.</summary>
		StateContainer State(Random random)
		{
			return new StateContainer { SpinRequestKey = random.Next().ToString("x8") + random.Next().ToString("x8"), Order = random.Next().ToString("x8") };
		}
	}
}
