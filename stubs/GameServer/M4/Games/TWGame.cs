// Stand-in for the M4 game service: the I007 (TW) game. Three scatters or more offer the five-day forecast pick
// (run_feature with PlayerChoices "Day"+n); the day's weather plays its free spins: sun multiplies the wins, wind
// nudges the reels that show a WILD until it fills them, snow locks every WILD it throws for the rest of the round,
// rain strikes symbols into WILDs.
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0.I007;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json.Linq;

namespace StandIn.M4
{
	public class TWGame : M4GameDefinition
	{
		public const string WeatherRunner = "com.genesis.m4.ext.tw.v1.SelectWeatherRunner";
		/// <summary>The weathers a day may bring (the client's names) and the free spins each plays.</summary>
		public static readonly Dictionary<string, int> WeatherSpins = new Dictionary<string, int> { { "Sunny", 5 }, { "Windy", 6 }, { "Snow", 6 }, { "Rain", 6 } };
		public long[] SunMultipliers = { 2, 3 };
		public int RetriggerSpins = 5;

		public TWGame() : base("TW_M4_V1_RECORDER", DefaultLineArtifacts.Three_By_Five_25_Line,
			"TIGER A NINE CRANE K TEN SCATTER Q PANDA J NINE CARP A TEN WILD K Q CRANE NINE SCATTER J PANDA TEN A",
			"CARP K TEN WILD Q NINE CRANE J A PANDA TEN SCATTER K TIGER Q NINE J CRANE TEN A SCATTER PANDA NINE K",
			"PANDA Q NINE TIGER J TEN SCATTER A CRANE K NINE WILD Q CARP TEN J A SCATTER PANDA NINE K CRANE TEN Q",
			"CRANE J TEN CARP SCATTER A NINE WILD K PANDA Q TEN SCATTER J TIGER A NINE K CRANE TEN Q PANDA NINE J",
			"NINE TEN TIGER Q SCATTER K A CARP J WILD CRANE NINE PANDA TEN SCATTER Q A K CRANE J NINE PANDA TEN TIGER")
		{
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",  new long[] { 0, 0, 10, 100, 500, 2000 } },
				{ "TIGER", new long[] { 0, 0, 2, 50, 200, 1000 } },
				{ "CARP",  new long[] { 0, 0, 0, 40, 150, 500 } },
				{ "CRANE", new long[] { 0, 0, 0, 30, 100, 300 } },
				{ "PANDA", new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "A",     new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "K",     new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "Q",     new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "J",     new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "TEN",   new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "NINE",  new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 };
		}

		/// <summary>A spin whose scatters win the bonus carries the day pick as its playable feature.</summary>
		public override JObject Play(SpinRequest request, long totalBet, Random random)
		{
			JObject json = base.Play(request, totalBet, random);
			if (this.ScattersTrigger(json))
			{
				StateContainer state = SignedState(request, random);
				Offer(state, new CanPlayFeatureMessage { Parent = 1, FeatureRunner = WeatherRunner, PlayerChoices = new string[0] });
				json["state"] = Json(state);
			}
			return json;
		}

		/// <summary>The day pick: five days of weather are drawn, the chosen day's weather plays its free spins.</summary>
		public override JObject RunFeature(FeatureRunRequest run, SpinRequest request, long totalBet, Random random)
		{
			int lines = this.LinesOf(request);
			long betPerLine = this.BetPerLine(request);
			string[] weathers = WeatherSpins.Keys.ToArray();
			string[] days = Enumerable.Range(0, 5).Select(d => weathers[random.Next(weathers.Length)]).ToArray();
			int day = int.Parse(run.FeatureToPlay.PlayerChoices[0].Substring("Day".Length));
			string weather = days[day];
			long multiplier = weather == "Sunny" ? this.SunMultipliers[random.Next(this.SunMultipliers.Length)] : 1;

			HashSet<int> snow = new HashSet<int>();
			// The sun's multiplier multiplies each line's prize.
			List<TWSpinSummary> summaries = this.FreeSpinRun(WeatherSpins[weather], n =>
			{
				TWSpinSummary summary = new TWSpinSummary { SpinNumber = n, Reels = this.DrawReels(random) };
				Reel[] played = this.Weather(weather, summary, snow, random);
				return this.Pay(summary, played, summary.Reels, betPerLine * multiplier, lines, totalBet);
			}, (summary, room) => this.Retrigger(summary, summary.Reels, this.RetriggerSpins, room));

			TWFreeSpinProperties pick = new TWFreeSpinProperties { Day0 = days[0], Day1 = days[1], Day2 = days[2], Day3 = days[3], Day4 = days[4], SelectedDay = day };
			JObject properties = (JObject)Json(pick);
			TWSubFreeSpinProperties free = new TWSubFreeSpinProperties { FreeSpins = WeatherSpins[weather], Multiplier = multiplier, SpinSummaries = summaries.ToArray() };
			properties["weather"] = new JObject(new JProperty("subfeature", new JArray(new JObject(new JProperty("properties", Json(free))))));
			return Answer(FeatureResult(run), "FreeSpins", summaries.Sum(s => s.TotalWonThisRound), properties);
		}

		/// <summary>
		/// What the day's weather does to a free spin's reels, as the client shows it; the reels that pay. Snow and rain
		/// mark their cells (WildsThisRun, SymbolsToReplace); wind places a WILD on the edge of a reel now and then.
		/// </summary>
		Reel[] Weather(string weather, TWSpinSummary summary, HashSet<int> snow, Random random)
		{
			string[][] cells = summary.Reels.Select(r => r.Symbols.Select(s => s.Symbol).ToArray()).ToArray();
			List<int> free = this.Cells(summary.Reels, s => s != this.Scatter);
			switch (weather)
			{
				case "Rain":
					// One to three strikes, each turning a symbol into a WILD.
					int[] strikes = free.OrderBy(i => random.Next()).Take(1 + random.Next(3)).ToArray();
					summary.SymbolsToReplace = this.Mark(cells, strikes, "Replace");
					return this.Mark(cells, strikes, this.Wild);
				case "Snow":
					// Up to two snowballs a spin; every WILD on the reels stays locked until the round ends.
					foreach (int i in free.Where(i => !snow.Contains(i)).OrderBy(i => random.Next()).Take(random.Next(3)))
						snow.Add(i);
					snow.UnionWith(free.Where(i => cells[i / this.Rows][i % this.Rows] == this.Wild));
					summary.WildsThisRun = this.Mark(cells, snow, this.Wild);
					return summary.WildsThisRun;
				case "Windy":
					if (random.Next(2) == 0)
					{
						int reel = random.Next(cells.Length);
						summary.Reels[reel].Symbols[random.Next(2) * (this.Rows - 1)].Symbol = this.Wild;
						cells[reel][0] = summary.Reels[reel].Symbols[0].Symbol;
						cells[reel][this.Rows - 1] = summary.Reels[reel].Symbols[this.Rows - 1].Symbol;
					}
					return this.Nudge(cells);
			}
			return summary.Reels;
		}

		/// <summary>
		/// The wind's slide, as the client plays it: a reel with a WILD (not all WILDs) slides by rows - 1 when its first
		/// WILD is on an edge row, else by one; up when its last WILD is on the bottom row, else down; WILDs come in.
		/// </summary>
		Reel[] Nudge(string[][] cells)
		{
			string[][] nudged = new string[cells.Length][];
			for (int c = 0; c < cells.Length; c++)
			{
				string[] column = cells[c];
				int[] wilds = Enumerable.Range(0, this.Rows).Where(r => column[r] == this.Wild).ToArray();
				nudged[c] = column;
				if (wilds.Length == 0 || wilds.Length >= this.Rows)
					continue;
				int move = (wilds[0] == 0 || wilds[0] == this.Rows - 1) ? this.Rows - 1 : 1;
				bool up = wilds[wilds.Length - 1] == this.Rows - 1;
				nudged[c] = Enumerable.Range(0, this.Rows).Select(r => up ? (r + move < this.Rows ? column[r + move] : this.Wild) : (r < move ? this.Wild : column[r - move])).ToArray();
			}
			return ReelsOf(nudged);
		}
	}
}
