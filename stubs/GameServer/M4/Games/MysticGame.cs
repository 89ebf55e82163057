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

		public MysticGame() : base("MYSTICMONK_M4_V1_RECORDER", DefaultLineArtifacts.Three_By_Five_25_Line,
			"PIC1 A TEN PIC4 K SCATTER Q PIC2 J TEN PIC3 A K WILD Q J PIC4 TEN PIC1 A K PIC2 Q J",
			"PIC2 K Q WILD J TEN PIC1 A PIC3 SCATTER K PIC4 Q J TEN A PIC1 K Q PIC2 J TEN A",
			"PIC3 Q TEN PIC1 J A SCATTER K PIC4 Q WILD TEN PIC2 J A K PIC3 Q TEN J A K",
			"PIC4 J A PIC2 TEN K WILD Q PIC1 J SCATTER A PIC3 K TEN Q PIC4 J A K TEN Q",
			"PIC1 TEN K PIC3 Q SCATTER A PIC2 J WILD PIC4 TEN K Q A J TEN K Q A J")
		{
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
		}

		/// <summary>The line game's spin with its state: a fresh spin key, and on three scatters the pick to play.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			JObject json = base.Play(request, totalBet, random);
			StateContainer state = this.State(random);
			if (this.ScattersTrigger(json))
			{
				CanPlayFeatureMessage pick = new CanPlayFeatureMessage { FeatureRunner = ChoicePrefix, PlayerChoices = new string[] { ChoicePrefix + ":" + string.Concat(this.Choices.Select(c => c + ";")) } };
				state.PlayableFeatures = new PlayableFeatureContainer { PlayableFeatures = new CanPlayFeatureMessage[] { pick } };
			}
			json["state"] = Json(state);
			return json;
		}

		/// <summary>The picked feature: its free spins, played at once into the bonus data (MysticFreeSpinProperties).</summary>
		public override JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			string picked = run.FeatureToPlay.PlayerChoices[0].Split(':')[1];
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			Dictionary<int, string> locked = new Dictionary<int, string>();
			List<MysticSpinSummary> summaries = this.FreeSpinRun(this.FeatureFreeSpins, n =>
			{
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
				MysticSpinSummary summary = this.Pay(new MysticSpinSummary { SpinNumber = n, Symbol = picked }, this.Map(reels, (cell, s) => s == picked ? this.Wild : s), reels, betPerLine, lines, totalBet);
				// Its columns and rows count from one (the client takes one off to lock them); the cells the picture
				// stands on are its symbols to substitute, "*" elsewhere.
				summary.Reels = reels.Select(r => new Reel { Position = r.Position + 1, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index + 1, ReelPosition = s.ReelPosition, Symbol = s.Symbol }).ToArray() }).ToArray();
				summary.SymbolsToSub = this.Map(summary.Reels, (cell, s) => s == picked ? picked : "*");
				return summary;
			}, (summary, room) => this.Retrigger(summary, summary.Reels, this.FeatureFreeSpins, room));

			SpinResult result = FeatureResult(run);
			result.State = this.State(random);
			MysticFreeSpinProperties free = new MysticFreeSpinProperties { FreeSpins = this.FeatureFreeSpins, Multiplier = 1, SpinSummaries = summaries.ToArray() };
			return Answer(result, "FreeSpins", summaries.Sum(s => s.TotalWonThisRound), free);
		}

		/// <summary>The state a spin hands back: the key the client sends with its next spin, and the order a feature runs under.</summary>
		StateContainer State(Random random)
		{
			return new StateContainer { SpinRequestKey = random.Next().ToString("x8") + random.Next().ToString("x8"), Order = random.Next().ToString("x8") };
		}
	}
}
