// Stand-in for the M4 game service: I019 TOL (TOL_M4_V2_RECORDER), 5 reels of 3 rows on 25 lines. Three SCATTERs or more
// pay their scatter prize and play the pick bonus at once: three stages, each a level of the bonus data (the client reads
// TOLFreeSpinProperties from each, the next stage from its first nested bonus). A stage's picks are drawn prizes of the
// total bet, the higher the stage the more, and end on a pick of 0.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I019;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class TOLGame : M4GameDefinition
	{
		public const string BonusType = "TOL-PICK";
		/// <summary>The prizes (times the total bet) a pick of each stage may hold.</summary>
		public static readonly long[][] StagePrizes = { new long[] { 1, 2, 3, 5 }, new long[] { 2, 4, 6, 10 }, new long[] { 5, 10, 15, 25 } };
		/// <summary>Most prizes a stage holds before its closing pick.</summary>
		public const int MaxPrizes = 5;

		public TOLGame()
		{
			this.Id = "TOL_M4_V2_RECORDER";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			this.Strips = new string[][]
			{
				"PIC1 A K SCATTER Q PIC2 J TEN A PIC3 K Q WILD J PIC4 TEN A SCATTER K Q PIC2 J TEN PIC1".Split(' '),
				"A PIC2 K WILD Q J SCATTER TEN PIC1 A K Q PIC3 J TEN PIC4 A K SCATTER Q J WILD TEN K".Split(' '),
				"PIC3 K A SCATTER Q J TEN PIC1 A WILD K Q J PIC2 TEN A K PIC4 SCATTER Q J TEN A Q".Split(' '),
				"PIC4 A K Q PIC1 SCATTER J TEN A PIC2 K WILD Q J TEN PIC3 A K SCATTER Q J PIC4 TEN A".Split(' '),
				"K PIC2 A SCATTER Q J PIC3 TEN K A PIC1 Q J TEN PIC4 K A SCATTER Q J PIC2 TEN K A Q".Split(' '),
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
				{ "TEN",  new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			// Every count that triggers the bonus pays (a forced grid may show up to 15).
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10 }.Concat(Enumerable.Repeat(50L, 11)).ToArray();
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
			this.DefaultBet = 1;
		}

		/// <summary>The line spin; three SCATTERs add the pick bonus, its stages nested level in level.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			JObject json = base.Play(request, totalBet, random);
			if (json.SelectTokens("reels[*].symbols[*].symbol").Count(s => (string)s == this.Scatter) < this.ScattersForFreeSpins)
				return json;

			JObject bonus = null;
			long bonusWin = 0;
			for (int stage = StagePrizes.Length - 1; stage >= 0; stage--)
			{
				List<TOLPickElement> picks = Enumerable.Range(0, 1 + random.Next(MaxPrizes))
					.Select(p => new TOLPickElement { Position = p, Prize = (int)(totalBet * StagePrizes[stage][random.Next(StagePrizes[stage].Length)]) }).ToList();
				picks.Add(new TOLPickElement { Position = picks.Count, Prize = 0 });
				long stageWin = picks.Sum(p => (long)p.Prize);
				bonusWin += stageWin;
				JObject data = JObject.FromObject(new BonusData { BonusType = BonusType, TotalBonusWin = stageWin, FeatureId = stage + 1 }, M4GameService.Serializer());
				data["properties"] = JObject.FromObject(new TOLFreeSpinProperties { PlayedBonusElements = picks.ToArray() }, M4GameService.Serializer());
				if (bonus != null)
					data["nested_bonuses"] = new JArray(bonus);
				bonus = data;
			}
			json["bonus"] = JObject.FromObject(new BonusRound { TotalBonusWinThisRound = bonusWin }, M4GameService.Serializer());
			json["bonus"]["bonus_data"] = new JArray(bonus);
			json["total_bonus_wins"] = bonusWin;
			json["total_win"] = (long)json["total_win"] + bonusWin;
			return json;
		}
	}
}
