// Stand-in for the M4 game service: I013 SPW (SW_M4_V1), 5 reels of 3 rows on 25 lines. Reels 1 to 3 carry five kinds
// of WILD; one on each of them triggers the "SW-SPIN" bonus (the client reads SPWFreeSpinProperties): its first result
// is the triggering spin with its line wins, then one result a free spin. The trigger's wilds set the free spins:
// 10, 5 more for each WILD_ExtraFG (20 at most); each WILD_Double or WILD_Triple multiplies their wins by 2 or 3; a
// WILD_Expanding with another kind beside it makes every free-spin WILD expand over its reel (which reels 4 and 5 then
// carry too). Free-spin reels name their wilds plain "WILD"; the client names them by the bonus.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class SPWGame : M4GameDefinition
	{
		public const string BonusType = "SW-SPIN";
		public const string Expanding = "WILD_Expanding";

		public SPWGame()
		{
			this.Id = "SW_M4_V1";
			this.Lines = DefaultLineArtifacts.Three_By_Five_25_Line;
			this.Strips = new string[][]
			{
				"PIC1 A WILD_Normal K Q PIC2 J TEN WILD_Double A PIC3 K Q J WILD_Expanding TEN PIC4 A K Q WILD_ExtraFG J TEN PIC2".Split(' '),
				"A WILD_Normal PIC2 K Q J TEN WILD_Triple PIC1 A K Q J WILD_Expanding PIC3 TEN A K PIC4 WILD_ExtraFG Q J TEN K".Split(' '),
				"PIC3 K A WILD_Normal Q J TEN PIC1 A WILD_Double K Q J PIC2 TEN WILD_Triple A K PIC4 Q J WILD_Expanding TEN A".Split(' '),
				"PIC4 A K Q PIC1 J TEN A PIC2 K Q J TEN PIC3 A K Q J PIC4 TEN A K PIC1 Q J".Split(' '),
				"K PIC2 A Q J PIC3 TEN K A PIC1 Q J TEN PIC4 K A Q J PIC2 TEN K A PIC3 Q J".Split(' '),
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
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
			this.DefaultBet = 1;
		}

		/// <summary>A line spin; a WILD on each of reels 1 to 3 plays the bonus at once into its properties.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			int lines = request.Lines > 0 ? request.Lines : this.Lines.NumberOfLines;
			long betPerLine = request.Lines > 0 ? request.Bet : Math.Max(1, request.Bet / lines);

			SpinResult result = new SpinResult();
			result.Reels = this.DrawReels(random);
			List<string> wilds = result.Reels.SelectMany(r => r.Symbols).Select(s => s.Symbol).Where(s => s.StartsWith(this.Wild)).ToList();
			PaylineData[] wins = this.LineWins(Plain(result.Reels), betPerLine, lines).ToArray();
			result.ScatterWins = new ScatterWin[0];
			JObject properties = null;
			if (wilds.Count < 3)
			{
				result.ReelWins = wins;
				result.TotalLineWins = wins.Sum(w => w.Prize);
			}
			else
			{
				// The triggering spin's line wins belong to the bonus, as its first result.
				result.ReelWins = new PaylineData[0];
				SPWFreeSpinProperties bonus = this.FreeSpins(wilds, betPerLine, lines, random);
				bonus.SpinResult[0] = new SPWSpinResult { Reels = result.Reels, LineWins = wins };
				long bonusWin = wins.Sum(w => w.Prize) + bonus.SpinResult.Skip(1).Sum(s => s.TotalWinThisRound);
				result.TotalBonusWins = bonusWin;
				result.Bonus = new BonusRound { TotalBonusWinThisRound = bonusWin };
				result.Bonus.BonusData = new BonusData[] { new BonusData { BonusType = BonusType, TotalBonusWin = bonusWin, FeatureId = 1 } };
				properties = JObject.FromObject(bonus, M4GameService.Serializer());
			}
			result.TotalWin = result.TotalLineWins + result.TotalBonusWins;

			JObject json = JObject.FromObject(result, M4GameService.Serializer());
			if (properties != null)
				json["bonus"]["bonus_data"][0]["properties"] = properties;
			return json;
		}

		/// <summary>The free spins the trigger's wilds award, drawn on the free-spin strips (result 0 is left to the caller).</summary>
		SPWFreeSpinProperties FreeSpins(List<string> wilds, long betPerLine, int lines, Random random)
		{
			int spins = Math.Min(20, 10 + 5 * wilds.Count(w => w == "WILD_ExtraFG"));
			long multiplier = wilds.Aggregate(1L, (m, w) => w == "WILD_Double" ? m * 2 : w == "WILD_Triple" ? m * 3 : m);
			bool expanding = wilds.Contains(Expanding) && wilds.Any(w => w != Expanding);
			// Free spins show plain WILDs where the base reels show a WILD_Normal or WILD_Expanding (a TEN for the other kinds);
			// reels 4 and 5 get one (last on their strip, as the client adds it) when the wilds expand.
			string[][] strips = this.Strips.Select(s => s.Select(w => w == "WILD_Normal" || w == Expanding ? this.Wild : w.StartsWith(this.Wild) ? "TEN" : w).ToArray()).ToArray();
			M4GameDefinition free = new M4GameDefinition { Strips = strips.Select((s, r) => r < 3 || !expanding ? s : s.Concat(new[] { this.Wild }).ToArray()).ToArray() };
			SPWFreeSpinProperties bonus = new SPWFreeSpinProperties { TotalBonusSpins = spins, Multiplier = multiplier, SpinResult = new SPWSpinResult[spins + 1] };
			for (int i = 1; i <= spins; i++)
			{
				Reel[] reels = free.DrawReels(random);
				SPWSpinResult spin = new SPWSpinResult { BonusSpinNum = i, OriginalReels = reels, FinalReels = reels };
				if (expanding)
				{
					spin.FinalReels = reels.Select(r => r.Symbols.Any(s => s.Symbol == this.Wild) ? new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, ReelPosition = s.ReelPosition, Symbol = this.Wild }).ToArray() } : r).ToArray();
					spin.ExpandingWilds = spin.FinalReels.Where((r, c) => r != reels[c]).ToArray();
				}
				spin.LineWins = this.LineWins(spin.FinalReels, betPerLine, lines).ToArray();
				foreach (PaylineData win in spin.LineWins)
					win.Prize *= multiplier;
				spin.TotalWinThisRound = spin.LineWins.Sum(w => w.Prize);
				bonus.SpinResult[i] = spin;
			}
			return bonus;
		}

		/// <summary>The reels with every kind of WILD read as the plain WILD the pays know.</summary>
		Reel[] Plain(Reel[] reels)
		{
			return reels.Select(r => new Reel { Position = r.Position, Symbols = r.Symbols.Select(s => new ReelSymbol { Index = s.Index, ReelPosition = s.ReelPosition, Symbol = s.Symbol.StartsWith(this.Wild) ? this.Wild : s.Symbol }).ToArray() }).ToArray();
		}
	}
}
