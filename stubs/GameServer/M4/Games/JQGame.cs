// Stand-in for the M4 game service: I006 JQ (JASON_V2), 5 reels of 3 rows on 25 lines. Every spin carries its own
// wins as a "BaseSpin" bonus and the SHIELD gems it collects (the gems held before it, those it adds, at most 30; the
// client sends its spin key back, which names what it holds). Three scatters or more offer three features, chosen by
// run_feature at the level the gems held make (1: under 15, 2: under 30, 3: 30, which spends them): the Cyclops' free
// spins (at level 3 each spin may stomp cells into WILDs), the Hydra's heads (a prize each, at level 2 and 3 a
// multiplier last) and the Skeletons' free spins (at level 3 a spin may show shields: a symbol or a credit prize each).
// A feature's total win counts the spin's own wins again, as the client rebuilds the balance from it; it pays its bonus.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I006;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class JQGame : M4GameDefinition
	{
		public const string Shield = JQSlotMachine.POINT_SHIELD;
		public const string Blank = "BLANK";
		/// <summary>The offered features, in the order the client reads them (Cyclops, Hydra, Skeletons).</summary>
		public static readonly string[] Runners = { "CyclopsFreeSpinRunner", "HydraPickRunner", "SkeletonsFreeSpinRunner" };
		/// <summary>Free spins of the Cyclops and the Skeletons by level (index = level).</summary>
		public int[] FreeSpinsByLevel = { 0, 6, 8, 10 };
		/// <summary>What three scatters in a free spin add.</summary>
		public int RetriggerSpins = 3;
		/// <summary>The Hydra's prizes by level, and the multiplier picked last from level 2.</summary>
		public int[] HydraPrizesByLevel = { 0, 3, 3, 4 };
		public long[] HydraMultipliers = { 2, 3 };
		/// <summary>The gems each SHIELD shown collects.</summary>
		public int PointsPerShield = 1;
		/// <summary>Of a level 3 spin, the chance that the Cyclops stomps or that shields show.</summary>
		public double StompChance = 0.5, ShieldChance = 0.5;

		/// <summary>The gems held after each spin, by the spin key its answer gave.</summary>
		readonly Dictionary<string, int> gems = new Dictionary<string, int>();

		public JQGame() : base("JASON_V2", DefaultLineArtifacts.Three_By_Five_25_Line,
			"JASON A SHIELD TEN MEDEA K SCATTER Q HERCULES J SHIELD ARGO A TEN WILD K Q MEDEA SHIELD J SCATTER HERCULES TEN A",
			"MEDEA K SHIELD WILD Q TEN HERCULES J A SCATTER ARGO SHIELD K JASON Q TEN J SHIELD MEDEA A SCATTER ARGO TEN K",
			"HERCULES Q SHIELD JASON J TEN SCATTER A MEDEA K SHIELD WILD Q ARGO TEN J A SHIELD HERCULES SCATTER K MEDEA TEN Q",
			"ARGO J SHIELD MEDEA A TEN WILD K HERCULES Q SHIELD SCATTER J JASON A TEN K SHIELD ARGO Q MEDEA SCATTER TEN J",
			"TEN SHIELD JASON Q SCATTER K A MEDEA J WILD SHIELD HERCULES TEN ARGO Q A SCATTER K SHIELD J TEN ARGO MEDEA JASON")
		{
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",     new long[] { 0, 0, 10, 100, 500, 2000 } },
				{ "JASON",    new long[] { 0, 0, 2, 50, 200, 1000 } },
				{ "MEDEA",    new long[] { 0, 0, 0, 40, 150, 500 } },
				{ "HERCULES", new long[] { 0, 0, 0, 30, 100, 300 } },
				{ "ARGO",     new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "A",        new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "K",        new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "Q",        new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "J",        new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "TEN",      new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 };
		}

		/// <summary>The SHIELD points a request sends back (those the spin before it started with).</summary>
		static int Points(SpinRequest request)
		{
			PointData points = request.Points == null ? null : request.Points.FirstOrDefault(p => p.Symbol == Shield);
			return points == null ? 0 : points.Points;
		}

		/// <summary>The gems a request holds: those its key names, else the points it sends.</summary>
		int GemsOf(SpinRequest request)
		{
			int held;
			return request.Key != null && this.gems.TryGetValue(request.Key, out held) ? held : Points(request);
		}

		/// <summary>The line game's spin, its wins as the BaseSpin bonus, its gems and (three scatters) the offered features.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			JObject json = base.Play(request, totalBet, random);
			Reel[] reels = json["reels"].ToObject<Reel[]>(M4GameService.Serializer());
			JQBaseSpinProperties spin = new JQBaseSpinProperties
			{
				TotalLineWins = (long)json["total_line_wins"],
				TotalScatterWins = (long)json["total_scatter_wins"],
				TotalWin = (long)json["total_win"],
				LineWins = json["reel_wins"].ToObject<PaylineData[]>(M4GameService.Serializer()),
				ScatterWins = json["scatter_wins"].ToObject<ScatterWin[]>(M4GameService.Serializer()),
				Reels = reels,
			};
			BonusData baseSpin = new BonusData { BonusType = JQSlotMachine.BASE_SPIN };
			json["bonus"] = Json(new BonusRound { BonusData = new BonusData[] { baseSpin } });
			json["bonus"]["bonus_data"][0]["properties"] = Json(spin);

			int held = this.GemsOf(request);
			int shields = reels.Sum(r => r.Symbols.Count(s => s.Symbol == Shield));
			int collected = Math.Min(shields * this.PointsPerShield, JQBonusDefine.MAX_GEM_COUNT - held);
			StateContainer state = SignedState(request, random);
			state.PointsState = new PointsContainer
			{
				CurrentPoints = new PointData[] { new PointData { Symbol = Shield, Points = held } },
				PointsCollectedThisRound = collected > 0 ? new PointsCollectedData[] { new PointsCollectedData { Symbol = Shield, OfKind = shields, Points = collected, Multiplier = this.PointsPerShield } } : new PointsCollectedData[0],
			};
			this.gems[state.SpinRequestKey] = held + collected;
			if (this.CountScatters(reels) >= this.ScattersForFreeSpins)
				Offer(state, Runners.Select((runner, i) => new CanPlayFeatureMessage { Parent = i + 1, FeatureRunner = runner, PlayerChoices = new string[0] }).ToArray());
			json["state"] = Json(state);
			return json;
		}

		/// <summary>The chosen feature at the level of the gems the triggering spin held; its total win adds the spin's wins.</summary>
		public override JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			int level = JQBonusDefine.GetLevelByGemCount(Points(request));
			if (level == JQBonusDefine.MAX_LEVEL && request.Key != null)
				this.gems[request.Key] = 0;
			long spinWin = this.LineWins(run.CurrentReels, betPerLine, lines).Sum(w => w.Prize) + this.ScatterWins(run.CurrentReels, totalBet).Sum(w => w.Prize);

			int feature = Array.IndexOf(Runners, run.FeatureToPlay.FeatureRunner);
			JToken properties;
			long bonusWin;
			if (feature == 1)
				properties = this.Hydra(level, totalBet, random, out bonusWin);
			else
				properties = this.FreeSpins(feature == 0, level, betPerLine, lines, totalBet, random, out bonusWin);

			JObject json = Answer(FeatureResult(run), feature == 1 ? "HydraPick" : "FreeSpins", bonusWin, properties, feature + 1);
			json["total_win"] = spinWin + bonusWin;
			return json;
		}

		/// <summary>The spin's own wins were paid with it; a feature pays its bonus.</summary>
		public override long Payout(JObject result, FeatureRunRequest run)
		{
			return run == null ? base.Payout(result, run) : (long)result["total_bonus_wins"];
		}

		/// <summary>The Hydra: a prize of 1 to 10 total bets a head, from level 2 a multiplier of their sum picked last.</summary>
		JToken Hydra(int level, long totalBet, Random random, out long bonusWin)
		{
			JQHydraBonusProperties hydra = new JQHydraBonusProperties { PickedItems = new PickedItems[this.HydraPrizesByLevel[level]] };
			for (int i = 0; i < hydra.PickedItems.Length; i++)
				hydra.PickedItems[i] = new PickedItems { Position = i, Prize = (1 + random.Next(10)) * totalBet };
			hydra.MultiplierPicked = level > 1;
			hydra.Multiplier = hydra.MultiplierPicked ? this.HydraMultipliers[random.Next(this.HydraMultipliers.Length)] : 1;
			bonusWin = hydra.PickedItems.Sum(p => p.Prize) * hydra.Multiplier;
			return Json(hydra);
		}

		/// <summary>The Cyclops' or the Skeletons' free spins; at level 3 each Cyclops spin carries its stomp, a Skeletons spin maybe its shields.</summary>
		JToken FreeSpins(bool cyclops, int level, long betPerLine, int lines, long totalBet, Random random, out long bonusWin)
		{
			List<JToken> nested = new List<JToken>();
			List<StandardSpinSummary> summaries = this.FreeSpinRun(this.FreeSpinsByLevel[level], n =>
			{
				Reel[] reels = this.DrawReels(random);
				List<ScatterWin> scatters = this.ScatterWins(reels, totalBet).ToList();
				StandardSpinSummary summary = new StandardSpinSummary { SpinNumber = n, Reels = reels, LineWins = this.LineWins(reels, betPerLine, lines).ToArray() };
				JToken bonus = null;
				if (level == JQBonusDefine.MAX_LEVEL && cyclops)
					bonus = this.Stomp(summary, random.NextDouble() < this.StompChance, betPerLine, lines, random);
				else if (level == JQBonusDefine.MAX_LEVEL && random.NextDouble() < this.ShieldChance)
					bonus = this.Shields(summary, scatters, betPerLine, lines, totalBet, random);
				summary.ScatterWins = scatters.ToArray();
				summary.TotalWonThisRound = summary.LineWins.Sum(w => w.Prize) + summary.ScatterWins.Sum(w => w.Prize);
				nested.Add(bonus);
				return summary;
			}, (summary, room) => this.Retrigger(summary, summary.Reels, this.RetriggerSpins, room));
			bonusWin = summaries.Sum(s => s.TotalWonThisRound);
			return FreeSpinsJson(this.FreeSpinsByLevel[level], summaries, (json, i) =>
			{
				if (nested[i] != null)
					json["nested_bonuses"] = new JArray(new JObject(new JProperty("bonus_type", cyclops ? "CyclopsStomp" : "SkeletonsShields"), new JProperty("properties", nested[i])));
				if (cyclops && level == JQBonusDefine.MAX_LEVEL)
					json["sub_feature_triggered"] = ((JObject)nested[i])["quantity_to_sub"].Value<long>() > 0;
			});
		}

		/// <summary>Cells of the reels other than scatters, n of them drawn without repeat.</summary>
		List<int> Cells(Reel[] reels, int n, Random random)
		{
			return this.Cells(reels, s => s != this.Scatter).OrderBy(c => random.Next()).Take(n).ToList();
		}

		/// <summary>A stomp turns 1 to 3 cells into WILDs (none when it does not come); the spin pays the reels it leaves.</summary>
		JToken Stomp(StandardSpinSummary summary, bool stomps, long betPerLine, int lines, Random random)
		{
			JQCyclopsLv3BonusProperties stomp = new JQCyclopsLv3BonusProperties { SubstitutedSymbol = this.Wild, CarryDownMultiplier = 1 };
			if (stomps)
			{
				List<int> cells = this.Cells(summary.Reels, 1 + random.Next(3), random);
				stomp.SubstitutedReels = this.Map(summary.Reels, (cell, s) => cells.Contains(cell) ? this.Wild : s);
				stomp.QuantityToSub = cells.Count;
				stomp.PaylineData = this.LineWins(stomp.SubstitutedReels, betPerLine, lines).ToArray();
				summary.LineWins = stomp.PaylineData;
			}
			return Json(stomp);
		}

		/// <summary>
		/// 1 to 3 shields (BLANK cells) and a BLANK scatter of their count: either a symbol they all turn into (the reels
		/// it leaves pay) or a credit prize each.
		/// </summary>
		JToken Shields(StandardSpinSummary summary, List<ScatterWin> scatters, long betPerLine, int lines, long totalBet, Random random)
		{
			List<int> cells = this.Cells(summary.Reels, 1 + random.Next(3), random);
			JQLv3NastedBonusProperties shields = new JQLv3NastedBonusProperties();
			Reel[] shown = this.Map(summary.Reels, (cell, s) => cells.Contains(cell) ? Blank : s);
			ScatterWin blank = new ScatterWin { Symbol = Blank, OfKind = cells.Count, Configuration = shown };
			if (random.Next(2) == 0)
			{
				string[] symbols = this.Pays.Keys.ToArray();
				shields.SubstitutedSymbol = symbols[random.Next(symbols.Length)];
				shields.SubstitutedReels = this.Map(summary.Reels, (cell, s) => cells.Contains(cell) ? shields.SubstitutedSymbol : s);
				shields.SubstitutedConfig = summary.Reels.Select(r => new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, Symbol = "*" }).ToArray() }).ToArray();
				foreach (int cell in cells)
					shields.SubstitutedConfig[cell / this.Rows].Symbols[cell % this.Rows].Symbol = shields.SubstitutedSymbol;
				shields.PaylineData = this.LineWins(shields.SubstitutedReels, betPerLine, lines).ToArray();
			}
			else
			{
				shields.CreditPrizeWin = (1 + random.Next(5)) * totalBet;
				shields.NumberOfPrizes = cells.Count;
				blank.Prize = shields.CreditPrizeWin * shields.NumberOfPrizes;
				shields.PaylineData = this.LineWins(shown, betPerLine, lines).ToArray();
			}
			summary.Reels = shown;
			summary.LineWins = shields.PaylineData;
			scatters.Add(blank);
			// The select type is the client's own reading of the rest.
			JObject json = (JObject)Json(shields);
			json.Remove("bonus_select_type");
			return json;
		}
	}
}
