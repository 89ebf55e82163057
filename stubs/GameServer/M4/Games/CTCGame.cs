// Stand-in for the M4 game service: I018 CTC (M4-0060), a feature-only game of 5 reels of 3 rows on 25 lines. Each spin
// is the run of its one feature, paid: the reels are drawn and their lines paid inside the base bonus
// ("Crosstown-Base"), and three chickens, one a row, cross the road: a chicken at position p steps on while reel p
// shows a CROSSWALK in its row. Their positions carry over from the player's last spin at the same bet. The first to
// reach 5 breaks its egg: chicken 0 free spins (their WILDs stack over their reels), chicken 1 the wheel
// ("Hard-Boiled-Bonus": paid spins, then the one that ends it), chicken 2 the egg pick ("Chicken-Caesar-Bonus":
// prizes and multipliers, the last pick collects); each egg's multiplier multiplies its feature's prizes. The
// chickens start over after it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using EVDALIX.Games.I0.I018;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class CTCGame : M4GameDefinition
	{
		public const int Road = 5;
		public static readonly string[] BonusTypes = { "StandardSpinFeature", "Hard-Boiled-Bonus", "Chicken-Caesar-Bonus" };
		public long[] EggMultipliers = { 1, 2, 3, 5 };
		/// <summary>Wheel and pick prizes, per total bet, before the multipliers.</summary>
		public long[] Prizes = { 1, 2, 3, 5 };
		public int WheelSlots = 10;
		public int FreeSpins = 8;
		public string[][] FreeStrips;

		public CTCGame()
		{
			this.Id = "M4-0060";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			this.Scatter = "CROSSWALK";
			this.Strips = new string[][]
			{
				Strip("PIC1 A CROSSWALK NINE K TEN PIC2 Q CROSSWALK J PIC3 A TEN WILD K CROSSWALK Q PIC4 NINE J CROSSWALK TEN A K Q"),
				Strip("PIC2 K CROSSWALK TEN Q NINE WILD J CROSSWALK A PIC3 TEN K PIC1 CROSSWALK Q NINE J PIC4 CROSSWALK A TEN K Q J"),
				Strip("PIC3 Q CROSSWALK NINE J TEN PIC1 A CROSSWALK K NINE WILD Q CROSSWALK PIC4 TEN J A CROSSWALK PIC2 K NINE Q J A"),
				Strip("PIC4 J CROSSWALK TEN A NINE WILD K CROSSWALK Q PIC1 TEN J CROSSWALK PIC2 A NINE K CROSSWALK PIC3 Q TEN J A K"),
				Strip("NINE TEN CROSSWALK PIC1 Q K A CROSSWALK J WILD PIC2 NINE CROSSWALK TEN Q A PIC3 K CROSSWALK J PIC4 TEN NINE A K"),
			};
			this.FreeStrips = new string[][]
			{
				Strip("PIC1 A WILD WILD WILD NINE K TEN PIC2 Q J PIC3 A TEN K Q PIC4 NINE J TEN A K Q"),
				Strip("PIC2 K TEN Q NINE WILD WILD WILD J A PIC3 TEN K PIC1 Q NINE J PIC4 A TEN K Q J"),
				Strip("PIC3 Q NINE J TEN PIC1 A K NINE Q PIC4 TEN WILD WILD WILD J A PIC2 K NINE Q J A"),
				Strip("PIC4 J TEN A NINE K Q PIC1 WILD WILD WILD TEN J PIC2 A NINE K PIC3 Q TEN J A K"),
				Strip("NINE TEN PIC1 Q K A J PIC2 NINE TEN Q A PIC3 K WILD WILD WILD J PIC4 TEN NINE A K"),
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
				{ "NINE", new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
			this.DefaultBet = 1;
			CanPlayFeatureMessage feature = new CanPlayFeatureMessage { Parent = 1, FeatureRunner = "Crosstown", PlayerChoices = new string[0] };
			feature.Key = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(feature.SignableData())));
			this.Features = new CanPlayFeatureMessage[] { feature };
		}

		static string[] Strip(string symbols)
		{
			return symbols.Split(' ');
		}

		/// <summary>The chickens' positions after the player's last spin at this bet; all at 0 after a bonus or a bet change.</summary>
		public long[] Chickens(SpinRequest request)
		{
			JToken last = this.LastResult == null ? null : this.LastResult.SelectToken("bonus.bonus_data[0].properties.chicken_positions");
			long[] chickens = last == null ? null : last.ToObject<long[]>();
			if (chickens == null || chickens.Contains(Road) || (long?)this.LastResult.SelectToken("state.spin_request.bet") != request.Bet)
				return new long[3];
			return chickens;
		}

		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			Reel[] reels = this.DrawReels(random);
			PaylineData[] wins = this.LineWins(reels, request.Bet, lines).ToArray();
			long lineWin = wins.Sum(w => w.Prize);
			long[] chickens = this.Chickens(request);
			long[] multipliers = chickens.Select(c => this.EggMultipliers[random.Next(this.EggMultipliers.Length)]).ToArray();
			int crossed = -1;
			for (int c = 0; c < chickens.Length && crossed < 0; c++)
			{
				while (chickens[c] < Road && reels[chickens[c]].Symbols[c].Symbol == this.Scatter)
					chickens[c]++;
				if (chickens[c] == Road)
					crossed = c;
			}

			JObject baseGame = new JObject(new JProperty("feature_multipliers", new JArray(multipliers)), new JProperty("total_line_wins", lineWin),
				new JProperty("chicken_positions", new JArray(chickens)), new JProperty("reels", JArray.FromObject(reels, M4GameService.Serializer())),
				new JProperty("reel_wins", JArray.FromObject(wins, M4GameService.Serializer())));
			JArray bonusData = new JArray(new JObject(new JProperty("bonus_type", "Crosstown-Base"), new JProperty("total_bonus_win", lineWin), new JProperty("properties", baseGame)));
			long featureWin = 0;
			if (crossed >= 0)
			{
				JObject feature = crossed == 0 ? this.PlayFreeSpins(request.Bet, lines, multipliers[0], random)
					: this.PlayPicks(crossed == 1, totalBet, multipliers[crossed], random);
				featureWin = (long)feature["total_won"];
				feature.Remove("total_won");
				bonusData.Add(new JObject(new JProperty("bonus_type", BonusTypes[crossed]), new JProperty("total_bonus_win", featureWin), new JProperty("properties", feature)));
			}

			// The lines are paid inside the base bonus; the client moves them back to the spin's line wins.
			JObject result = JObject.FromObject(new SpinResult { Reels = reels, ReelWins = new PaylineData[0], TotalBonusWins = lineWin + featureWin, TotalWin = lineWin + featureWin }, M4GameService.Serializer());
			result["bonus"] = new JObject(new JProperty("total_bonus_win_this_round", lineWin + featureWin), new JProperty("bonus_data", bonusData));
			result["state"] = new JObject(new JProperty("spin_request", JObject.FromObject(request, M4GameService.Serializer())));
			return result;
		}

		/// <summary>The free spins: a reel that shows a WILD is all WILD when its lines are paid, times the egg's multiplier.</summary>
		JObject PlayFreeSpins(long betPerLine, int lines, long multiplier, Random random)
		{
			string[][] strips = this.Strips;
			List<CTCSpinSummary> summaries = new List<CTCSpinSummary>();
			this.Strips = this.FreeStrips;
			try
			{
				for (int i = 0; i < this.FreeSpins; i++)
				{
					CTCSpinSummary summary = new CTCSpinSummary { SpinNumber = i + 1, Reels = this.DrawReels(random) };
					Reel[] stacked = summary.Reels.Select(r => !r.Symbols.Any(s => s.Symbol == this.Wild) ? r
						: new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, Symbol = this.Wild, ReelPosition = s.ReelPosition }).ToArray() }).ToArray();
					summary.LineWins = this.LineWins(stacked, betPerLine, lines).ToArray();
					foreach (PaylineData win in summary.LineWins)
						win.Prize *= multiplier;
					summary.TotalWonThisRound = summary.LineWins.Sum(w => w.Prize);
					summaries.Add(summary);
				}
			}
			finally
			{
				this.Strips = strips;
			}
			return new JObject(new JProperty("free_spins", summaries.Count), new JProperty("feature_multiplier", multiplier),
				new JProperty("spin_summaries", JArray.FromObject(summaries, M4GameService.Serializer())), new JProperty("total_won", summaries.Sum(s => s.TotalWonThisRound)));
		}

		/// <summary>
		/// The wheel: one to four paid spins, each on a slot not landed on before, then the one that ends it, which pays
		/// nothing. The pick: two to five picks, a third of them raising the multiplier of those after, the last a prize
		/// that collects. Their prizes carry the egg's multiplier (and the pick's).
		/// </summary>
		JObject PlayPicks(bool wheel, long totalBet, long multiplier, Random random)
		{
			int count = (wheel ? 1 : 2) + random.Next(4);
			List<int> slots = Enumerable.Range(0, this.WheelSlots).OrderBy(s => random.Next()).ToList();
			List<CTCPickGameSummary> picks = new List<CTCPickGameSummary>();
			long pickMultiplier = 1;
			for (int i = 0; i <= count; i++)
			{
				bool last = i == count;
				CTCPickGameSummary pick = new CTCPickGameSummary { Position = slots[i], IsCollect = last, Multiplier = pickMultiplier };
				if (!wheel && !last && random.Next(3) == 0)
					pick.Multiplier = ++pickMultiplier;
				else if (!(wheel && last))
					pick.Prize = this.Prizes[random.Next(this.Prizes.Length)] * totalBet * multiplier * (wheel ? 1 : pickMultiplier);
				picks.Add(pick);
			}
			return new JObject(new JProperty("feature_multiplier", multiplier), new JProperty("picks", JArray.FromObject(picks, M4GameService.Serializer())),
				new JProperty("total_won", picks.Sum(p => p.Prize)));
		}
	}
}
