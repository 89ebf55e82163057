// Stand-in for the M4 game service: I016 Bit8 (M4-0062), 5 reels of 3 rows on 25 lines, and its two features in the
// bonus data the client reads as Bit8FeatureProperties, in this order:
// - "Cascade Feature": each ASTEROID in view is shot for a drawn multiple of the bet, the symbols above it drop and the
//   strip brings the next ones in from above; the new view pays the line wins not shown before, and an ASTEROID
//   brought in is shot in the next cascade.
// - "Pick Feature": three SCATTERs or more open the shield game. In each round intruders (PIC1..PIC4) attack the five
//   lanes: one in the three lanes the player picks (LaneAttacked below 3) explodes for its prize, one in the other two
//   breaks a shield; the rounds go on until the shields are gone. Each scatter past the third (to five) adds to its
//   multiplier.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class Bit8Game : M4GameDefinition
	{
		public const string Asteroid = "ASTEROID";
		/// <summary>What a shot asteroid may pay, in total bets.</summary>
		public long[] AsteroidPrizes = new long[] { 1, 2, 3, 5 };
		/// <summary>What an intruder exploded in a picked lane pays, in total bets.</summary>
		public Dictionary<string, long> IntruderPrizes = new Dictionary<string, long> { { "PIC1", 5 }, { "PIC2", 3 }, { "PIC3", 2 }, { "PIC4", 1 } };
		public int StartingShields = 3;

		public Bit8Game()
		{
			this.Id = "M4-0062";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			// Asteroids stand three or more apart on a strip, so a reel never shows two.
			this.Strips = new string[][]
			{
				"PIC1 A TEN PIC3 K ASTEROID Q PIC2 J TEN WILD A PIC4 K Q SCATTER J PIC1 TEN A PIC3 Q K PIC2 J TEN PIC4 A Q K".Split(' '),
				"PIC2 K Q WILD J TEN ASTEROID A PIC1 ASTEROID K PIC3 Q SCATTER J TEN PIC4 A K PIC2 Q J WILD TEN A PIC3 K J Q TEN".Split(' '),
				"PIC3 Q J ASTEROID A K SCATTER TEN PIC1 Q WILD J PIC2 A TEN K PIC4 SCATTER Q J A PIC3 TEN K PIC1 Q A J TEN K".Split(' '),
				"PIC4 J A PIC1 TEN ASTEROID K Q ASTEROID PIC3 J WILD A SCATTER TEN PIC2 K Q J PIC4 A TEN K PIC1 Q SCATTER J A K TEN".Split(' '),
				"PIC1 TEN K PIC2 Q A ASTEROID J PIC3 TEN WILD K SCATTER A Q PIC4 J TEN K A PIC2 Q J PIC1 TEN A K Q J TEN".Split(' '),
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
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
			this.DefaultBet = 1;
		}

		/// <summary>The line spin, then its cascades and its shield game, in that order, in the bonus data.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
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

			List<BonusData> bonuses = new List<BonusData>();
			List<Bit8FeatureProperties> properties = new List<Bit8FeatureProperties>();
			CascadeSummary[] cascades = this.Cascades(result.Reels, result.ReelWins, betPerLine, lines, totalBet, random);
			if (cascades.Length > 0)
			{
				bonuses.Add(new BonusData { BonusType = "Cascade Feature", TotalBonusWin = cascades.Sum(c => c.CreditPrizes.Sum() + c.ReelWins.Sum(w => w.Prize)), FeatureId = 1 });
				properties.Add(new Bit8FeatureProperties { Multiplier = 1, CascadeSummaries = cascades });
			}
			int scatters = this.CountScatters(result.Reels);
			if (scatters >= this.ScattersForFreeSpins)
			{
				Bit8FeatureProperties shields = this.ShieldGame(Math.Min(scatters, this.ScatterPays.Length - 1) - this.ScattersForFreeSpins + 1, totalBet, random);
				bonuses.Add(new BonusData { BonusType = "Pick Feature", TotalBonusWin = shields.TotalWonBeforeMultiplier * shields.Multiplier, FeatureId = 2 });
				properties.Add(shields);
			}

			if (bonuses.Count > 0)
			{
				result.TotalBonusWins = bonuses.Sum(b => b.TotalBonusWin);
				result.Bonus = new BonusRound { TotalBonusWinThisRound = result.TotalBonusWins, BonusData = bonuses.ToArray() };
			}
			result.TotalWin = result.TotalLineWins + result.TotalScatterWins + result.TotalBonusWins;

			JObject json = JObject.FromObject(result, M4GameService.Serializer());
			for (int i = 0; i < properties.Count; i++)
				json["bonus"]["bonus_data"][i]["properties"] = JObject.FromObject(properties[i], M4GameService.Serializer());
			return json;
		}

		/// <summary>The cascades of the asteroids in view, one after another while the strips bring asteroids in.</summary>
		CascadeSummary[] Cascades(Reel[] reels, PaylineData[] paid, long betPerLine, int lines, long totalBet, Random random)
		{
			List<CascadeSummary> cascades = new List<CascadeSummary>();
			HashSet<string> shown = new HashSet<string>(paid.Select(Key));
			List<string>[] view = reels.Select(r => r.Symbols.Select(s => s.Symbol).ToList()).ToArray();
			// The strip position above each reel's top row (a forced view, whose positions are 0, draws from the strip's end).
			int[] above = reels.Select((r, c) => (int)(r.Symbols[0].ReelPosition - 2 + this.Strips[c].Length) % this.Strips[c].Length).ToArray();
			while (cascades.Count < 10 && view.Any(v => v.Contains(Asteroid)))
			{
				CascadeSummary cascade = new CascadeSummary { CascadeIndex = cascades.Count };
				cascade.SymbolsToReplace = Reels(view.Select(v => v.Select(s => s == Asteroid ? "Replace" : s)));
				cascade.CreditPrizes = view.SelectMany(v => v.Where(s => s == Asteroid)).Select(s => this.AsteroidPrizes[random.Next(this.AsteroidPrizes.Length)] * totalBet).ToArray();
				for (int c = 0; c < view.Length; c++)
					for (int shot = view[c].RemoveAll(s => s == Asteroid); shot > 0; shot--)
					{
						view[c].Insert(0, this.Strips[c][above[c]]);
						above[c] = (above[c] - 1 + this.Strips[c].Length) % this.Strips[c].Length;
					}
				cascade.CascadedReels = Reels(view);
				cascade.ReelWins = this.LineWins(cascade.CascadedReels, betPerLine, lines).Where(w => shown.Add(Key(w))).ToArray();
				cascades.Add(cascade);
			}
			return cascades.ToArray();
		}

		static string Key(PaylineData win)
		{
			return win.LineNumber + " " + win.Symbol + " " + win.OfKind;
		}

		static Reel[] Reels(IEnumerable<IEnumerable<string>> columns)
		{
			return columns.Select((column, c) => new Reel { Position = c, Symbols = column.Select((s, r) => new ReelSymbol { Index = r, Symbol = s }).ToArray() }).ToArray();
		}

		/// <summary>The shield game's rounds: three to seven intruders each (as many as it has places for), until the shields are gone.</summary>
		Bit8FeatureProperties ShieldGame(long multiplier, long totalBet, Random random)
		{
			string[] intruders = this.IntruderPrizes.Keys.ToArray();
			List<Bit8FeatureSummary> rounds = new List<Bit8FeatureSummary>();
			long shields = this.StartingShields;
			// The cap keeps a run of lucky rounds finite.
			while (shields > 0 && rounds.Count < 10)
			{
				Bit8FeatureSummary round = new Bit8FeatureSummary { RoundNumber = rounds.Count + 1, StartingShields = shields };
				List<Bit8AttackData> attacks = new List<Bit8AttackData>();
				for (int count = 3 + random.Next(5); attacks.Count < count && shields > 0; )
				{
					Bit8AttackData attack = new Bit8AttackData { AttackNumber = attacks.Count + 1, Symbol = intruders[random.Next(intruders.Length)], LaneAttacked = random.Next(5) };
					if (attack.LaneAttacked < 3)
						attack.Prize = this.IntruderPrizes[attack.Symbol] * totalBet;
					else
						shields--;
					attack.ShieldsRemaining = shields;
					attacks.Add(attack);
				}
				round.Attacks = attacks.ToArray();
				round.TotalWonThisRound = attacks.Sum(a => a.Prize);
				rounds.Add(round);
			}
			return new Bit8FeatureProperties { FreeSpins = rounds.Count, Multiplier = multiplier, Rounds = rounds.ToArray(), TotalWonBeforeMultiplier = rounds.Sum(r => r.TotalWonThisRound) };
		}
	}
}
