// Stand-in for the M4 game service: the games it serves, by the id the client inits (GameInitName). A game with
// rules of its own is a subclass of M4GameDefinition (in M4/Games) that sets its Id; each is served.
using System;
using System.Collections.Generic;
using System.Linq;
using Genesis.M4.BusinessLogic.Artifacts;

namespace StandIn.M4
{
	public static class M4Games
	{
		public static readonly Dictionary<string, M4GameDefinition> All = new Dictionary<string, M4GameDefinition>();

		static M4Games()
		{
			Add(new M4GameDefinition("SAVANAH_KING_96_M4", DefaultLineArtifacts.Three_By_Five_25_Line,
				"LION A NINE ZEBRA K TEN SCATTER Q GIRAFFE J NINE ELEPHANT A TEN WILD K Q ZEBRA NINE J GIRAFFE TEN A",
				"ELEPHANT K TEN WILD Q NINE ZEBRA J A GIRAFFE TEN SCATTER K LION Q NINE J ZEBRA TEN A GIRAFFE NINE K",
				"GIRAFFE Q NINE LION J TEN SCATTER A ZEBRA K NINE WILD Q ELEPHANT TEN J A GIRAFFE NINE K ZEBRA TEN Q",
				"ZEBRA J TEN ELEPHANT A NINE WILD K GIRAFFE Q TEN SCATTER J LION A NINE K ZEBRA TEN Q GIRAFFE NINE J",
				"NINE TEN LION Q SCATTER K A ELEPHANT J WILD ZEBRA NINE GIRAFFE TEN Q A K ZEBRA J NINE GIRAFFE TEN LION")
			{
				Pays = new Dictionary<string, long[]>
				{
					{ "WILD",     new long[] { 0, 0, 10, 100, 500, 2000 } },
					{ "LION",     new long[] { 0, 0, 2, 50, 200, 1000 } },
					{ "ELEPHANT", new long[] { 0, 0, 0, 40, 150, 500 } },
					{ "ZEBRA",    new long[] { 0, 0, 0, 30, 100, 300 } },
					{ "GIRAFFE",  new long[] { 0, 0, 0, 25, 80, 250 } },
					{ "A",        new long[] { 0, 0, 0, 15, 50, 150 } },
					{ "K",        new long[] { 0, 0, 0, 15, 50, 150 } },
					{ "Q",        new long[] { 0, 0, 0, 10, 30, 100 } },
					{ "J",        new long[] { 0, 0, 0, 10, 30, 100 } },
					{ "TEN",      new long[] { 0, 0, 0, 5, 20, 80 } },
					{ "NINE",     new long[] { 0, 0, 0, 5, 20, 80 } },
				},
				ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 },
				FreeSpinsAwarded = 10,
				FreeSpinWildMultipliers = new long[] { 2, 3 },
				BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 },
			});
			foreach (Type game in typeof(M4Games).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(M4GameDefinition)) && !t.IsAbstract))
				Add((M4GameDefinition)Activator.CreateInstance(game));
		}

		static void Add(M4GameDefinition game)
		{
			All[game.Id] = game;
		}
	}
}
