// Stand-in for the M4 game service: I012 RDW (REINDEER_WILDS_M4), 5 reels of 4 rows on 50 lines. Its free spins give
// each WILD a multiplier of the wins through it, and each free spin carries the multiplier of its scatter prize, which
// the client applies to the scatter wins itself (RDWSpinSummary.Multiplier); the spin's win already counts it.
using System;
using System.Collections.Generic;
using System.Linq;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class RDWGame : M4GameDefinition
	{
		/// <summary>What a free spin's scatter prize is multiplied by.</summary>
		public long FreeSpinScatterMultiplier = 2;

		public RDWGame() : base("REINDEER_WILDS_M4", DefaultLineArtifacts.Four_By_Five_50_Line,
			"REINDEER A TEN BEAR K SCATTER Q WOLF J TEN FOX A OWL K WILD Q J BEAR TEN WOLF A K FOX Q OWL J",
			"BEAR K Q WILD J TEN REINDEER A OWL SCATTER K FOX Q WOLF J TEN A BEAR K OWL Q FOX J WOLF TEN A",
			"WOLF Q TEN REINDEER J A SCATTER K BEAR Q WILD TEN FOX J OWL A K WOLF Q BEAR TEN FOX J OWL A K",
			"FOX J A WOLF TEN K WILD Q OWL J SCATTER A REINDEER K TEN BEAR Q FOX J WOLF A OWL K BEAR TEN Q",
			"OWL TEN K REINDEER Q SCATTER A BEAR J WILD FOX TEN WOLF K Q A OWL J BEAR TEN FOX K WOLF Q A J")
		{
			this.Rows = 4;
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",     new long[] { 0, 0, 5, 50, 250, 1000 } },
				{ "REINDEER", new long[] { 0, 0, 2, 25, 100, 500 } },
				{ "BEAR",     new long[] { 0, 0, 0, 20, 80, 300 } },
				{ "WOLF",     new long[] { 0, 0, 0, 15, 60, 200 } },
				{ "FOX",      new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "OWL",      new long[] { 0, 0, 0, 10, 40, 120 } },
				{ "A",        new long[] { 0, 0, 0, 5, 20, 100 } },
				{ "K",        new long[] { 0, 0, 0, 5, 20, 100 } },
				{ "Q",        new long[] { 0, 0, 0, 5, 15, 75 } },
				{ "J",        new long[] { 0, 0, 0, 5, 15, 75 } },
				{ "TEN",      new long[] { 0, 0, 0, 5, 10, 50 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.FreeSpinsAwarded = 8;
			this.FreeSpinWildMultipliers = new long[] { 2, 3, 4, 5 };
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50 };
		}

		/// <summary>The line game's spin, each free spin's scatter prize multiplied into its win and the bonus totals.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			JObject json = base.Play(request, totalBet, random);
			JToken free = json.SelectToken("bonus.bonus_data[0].properties");
			if (free == null)
				return json;
			long extra = 0;
			foreach (JObject summary in free["spin_summaries"])
			{
				long more = summary["scatter_wins"].Sum(w => (long)w["prize"]) * (this.FreeSpinScatterMultiplier - 1);
				summary["multiplier"] = this.FreeSpinScatterMultiplier;
				summary["total_won_this_round"] = (long)summary["total_won_this_round"] + more;
				extra += more;
			}
			foreach (string total in new string[] { "total_bonus_wins", "total_win", "bonus.total_bonus_win_this_round", "bonus.bonus_data[0].total_bonus_win" })
				json.SelectToken(total).Replace((long)json.SelectToken(total) + extra);
			return json;
		}
	}
}
