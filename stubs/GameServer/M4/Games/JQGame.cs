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
using System.Security.Cryptography;
using System.Text;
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

		public JQGame()
		{
			this.Id = "JASON_V2";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			this.Strips = new string[][]
			{
				Strip("JASON A SHIELD TEN MEDEA K SCATTER Q HERCULES J SHIELD ARGO A TEN WILD K Q MEDEA SHIELD J SCATTER HERCULES TEN A"),
				Strip("MEDEA K SHIELD WILD Q TEN HERCULES J A SCATTER ARGO SHIELD K JASON Q TEN J SHIELD MEDEA A SCATTER ARGO TEN K"),
				Strip("HERCULES Q SHIELD JASON J TEN SCATTER A MEDEA K SHIELD WILD Q ARGO TEN J A SHIELD HERCULES SCATTER K MEDEA TEN Q"),
				Strip("ARGO J SHIELD MEDEA A TEN WILD K HERCULES Q SHIELD SCATTER J JASON A TEN K SHIELD ARGO Q MEDEA SCATTER TEN J"),
				Strip("TEN SHIELD JASON Q SCATTER K A MEDEA J WILD SHIELD HERCULES TEN ARGO Q A SCATTER K SHIELD J TEN ARGO MEDEA JASON"),
			};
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
			this.DefaultBet = 1;
		}

		static string[] Strip(string symbols)
		{
			return symbols.Split(' ');
		}

		static string Key(string signed)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(signed)));
		}

		static JToken Json(object value)
		{
			return JToken.FromObject(value, M4GameService.Serializer());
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
			string order = random.Next().ToString("x8") + random.Next().ToString("x8");
			StateContainer state = new StateContainer { Order = order, SpinRequestKey = Key(order + request.SignableData()) };
			state.PointsState = new PointsContainer
			{
				CurrentPoints = new PointData[] { new PointData { Symbol = Shield, Points = held } },
				PointsCollectedThisRound = collected > 0 ? new PointsCollectedData[] { new PointsCollectedData { Symbol = Shield, OfKind = shields, Points = collected, Multiplier = this.PointsPerShield } } : new PointsCollectedData[0],
			};
			this.gems[state.SpinRequestKey] = held + collected;
			if (this.CountScatters(reels) >= this.ScattersForFreeSpins)
			{
				CanPlayFeatureMessage[] features = new CanPlayFeatureMessage[Runners.Length];
				for (int i = 0; i < features.Length; i++)
				{
					features[i] = new CanPlayFeatureMessage { Parent = i + 1, FeatureRunner = Runners[i], PlayerChoices = new string[0] };
					features[i].Key = Key(order + features[i].SignableData());
				}
				state.PlayableFeatures = new PlayableFeatureContainer { PlayableFeatures = features };
			}
			json["state"] = Json(state);
			return json;
		}

		/// <summary>The chosen feature at the level of the gems the triggering spin held; its total win adds the spin's wins.</summary>
		public override JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);
			int level = JQBonusDefine.GetLevelByGemCount(Points(request));
			if (level == JQBonusDefine.MAX_LEVEL && request.Key != null)
				this.gems[request.Key] = 0;
			ScatterWin scatter = this.ScatterWin(run.CurrentReels, totalBet);
			long spinWin = this.LineWins(run.CurrentReels, betPerLine, lines).Sum(w => w.Prize) + (scatter == null ? 0 : scatter.Prize);

			int feature = Array.IndexOf(Runners, run.FeatureToPlay.FeatureRunner);
			JToken properties;
			long bonusWin;
			if (feature == 1)
				properties = this.Hydra(level, totalBet, random, out bonusWin);
			else
				properties = this.FreeSpins(feature == 0, level, betPerLine, lines, totalBet, random, out bonusWin);

			BonusData bonus = new BonusData { BonusType = feature == 1 ? "HydraPick" : "FreeSpins", TotalBonusWin = bonusWin, FeatureId = feature + 1 };
			SpinResult result = new SpinResult { Reels = run.CurrentReels, ReelWins = new PaylineData[0], ScatterWins = new ScatterWin[0], TotalBonusWins = bonusWin, TotalWin = spinWin + bonusWin };
			result.Bonus = new BonusRound { TotalBonusWinThisRound = bonusWin, BonusData = new BonusData[] { bonus } };
			JObject json = (JObject)Json(result);
			json["bonus"]["bonus_data"][0]["properties"] = properties;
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
			List<JObject> summaries = new List<JObject>();
			int left = this.FreeSpinsByLevel[level];
			// Retriggers add spins; the cap keeps a run of retriggers finite.
			while (left > 0 && summaries.Count < 10 * this.FreeSpinsByLevel[level])
			{
				left--;
				Reel[] reels = this.DrawReels(random);
				ScatterWin scatter = this.ScatterWin(reels, totalBet);
				List<ScatterWin> scatters = scatter == null ? new List<ScatterWin>() : new List<ScatterWin> { scatter };
				StandardSpinSummary summary = new StandardSpinSummary { SpinNumber = summaries.Count + 1, Reels = reels, LineWins = this.LineWins(reels, betPerLine, lines).ToArray() };
				JToken nested = null;
				if (level == JQBonusDefine.MAX_LEVEL && cyclops)
					nested = this.Stomp(summary, random.NextDouble() < this.StompChance, betPerLine, lines, random);
				else if (level == JQBonusDefine.MAX_LEVEL && random.NextDouble() < this.ShieldChance)
					nested = this.Shields(summary, scatters, betPerLine, lines, totalBet, random);
				summary.ScatterWins = scatters.ToArray();
				summary.TotalWonThisRound = summary.LineWins.Sum(w => w.Prize) + summary.ScatterWins.Sum(w => w.Prize);
				if (this.CountScatters(reels) >= this.ScattersForFreeSpins)
				{
					summary.CausedRetrigger = true;
					summary.RetriggerAmount = this.RetriggerSpins;
					left += this.RetriggerSpins;
				}
				JObject json = (JObject)Json(summary);
				if (nested != null)
					json["nested_bonuses"] = new JArray(new JObject(new JProperty("bonus_type", cyclops ? "CyclopsStomp" : "SkeletonsShields"), new JProperty("properties", nested)));
				if (cyclops && level == JQBonusDefine.MAX_LEVEL)
					json["sub_feature_triggered"] = ((JObject)nested)["quantity_to_sub"].Value<long>() > 0;
				summaries.Add(json);
			}
			bonusWin = summaries.Sum(s => (long)s["total_won_this_round"]);
			FreeSpinProperties free = new FreeSpinProperties { FreeSpins = this.FreeSpinsByLevel[level], Multiplier = 1 };
			JObject properties = (JObject)Json(free);
			properties["spin_summaries"] = new JArray(summaries);
			return properties;
		}

		/// <summary>Cells of the reels other than scatters, n of them drawn without repeat.</summary>
		List<int[]> Cells(Reel[] reels, int n, Random random)
		{
			List<int[]> cells = new List<int[]>();
			for (int r = 0; r < reels.Length; r++)
				for (int row = 0; row < reels[r].Symbols.Length; row++)
					if (reels[r].Symbols[row].Symbol != this.Scatter)
						cells.Add(new int[] { r, row });
			return cells.OrderBy(c => random.Next()).Take(n).ToList();
		}

		static Reel[] Copy(Reel[] reels)
		{
			return reels.Select(r => new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, Symbol = s.Symbol, ReelPosition = s.ReelPosition }).ToArray() }).ToArray();
		}

		/// <summary>A stomp turns 1 to 3 cells into WILDs (none when it does not come); the spin pays the reels it leaves.</summary>
		JToken Stomp(StandardSpinSummary summary, bool stomps, long betPerLine, int lines, Random random)
		{
			JQCyclopsLv3BonusProperties stomp = new JQCyclopsLv3BonusProperties { SubstitutedSymbol = this.Wild, CarryDownMultiplier = 1 };
			if (stomps)
			{
				stomp.SubstitutedReels = Copy(summary.Reels);
				List<int[]> cells = this.Cells(summary.Reels, 1 + random.Next(3), random);
				foreach (int[] cell in cells)
					stomp.SubstitutedReels[cell[0]].Symbols[cell[1]].Symbol = this.Wild;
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
			List<int[]> cells = this.Cells(summary.Reels, 1 + random.Next(3), random);
			JQLv3NastedBonusProperties shields = new JQLv3NastedBonusProperties();
			Reel[] shown = Copy(summary.Reels);
			foreach (int[] cell in cells)
				shown[cell[0]].Symbols[cell[1]].Symbol = Blank;
			ScatterWin blank = new ScatterWin { Symbol = Blank, OfKind = cells.Count, Configuration = shown };
			if (random.Next(2) == 0)
			{
				string[] symbols = this.Pays.Keys.ToArray();
				shields.SubstitutedSymbol = symbols[random.Next(symbols.Length)];
				shields.SubstitutedReels = Copy(summary.Reels);
				shields.SubstitutedConfig = summary.Reels.Select(r => new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, Symbol = "*" }).ToArray() }).ToArray();
				foreach (int[] cell in cells)
				{
					shields.SubstitutedReels[cell[0]].Symbols[cell[1]].Symbol = shields.SubstitutedSymbol;
					shields.SubstitutedConfig[cell[0]].Symbols[cell[1]].Symbol = shields.SubstitutedSymbol;
				}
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
