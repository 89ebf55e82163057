// Stand-in for the M4 game service: I001 (MM), a 25-line game whose scatters award free spins; its mirror
// symbols change look in the free spins on the client only, so spins and free spins are the definition's own.
using System.Collections.Generic;
using Genesis.M4.BusinessLogic.Artifacts;

namespace StandIn.M4
{
	public class MMGame : M4GameDefinition
	{
		public MMGame() : base("MIRROR_MAGIC_M4_V1", DefaultLineArtifacts.Three_By_Five_25_Line,
			"MAGE A NINE OWL K TEN SCATTER Q BOOK J NINE WITCH A TEN WILD K Q OWL NINE J BOOK TEN A",
			"WITCH K TEN WILD Q NINE OWL J A BOOK TEN SCATTER K MAGE Q NINE J OWL TEN A BOOK NINE K",
			"BOOK Q NINE MAGE J TEN SCATTER A OWL K NINE WILD Q WITCH TEN J A BOOK NINE K OWL TEN Q",
			"OWL J TEN WITCH A NINE WILD K BOOK Q TEN SCATTER J MAGE A NINE K OWL TEN Q BOOK NINE J",
			"NINE TEN MAGE Q SCATTER K A WITCH J WILD OWL NINE BOOK TEN Q A K OWL J NINE BOOK TEN MAGE")
		{
			this.Pays = new Dictionary<string, long[]>
			{
				{ "WILD",  new long[] { 0, 0, 10, 100, 500, 2000 } },
				{ "MAGE",  new long[] { 0, 0, 2, 50, 200, 1000 } },
				{ "WITCH", new long[] { 0, 0, 0, 40, 150, 500 } },
				{ "OWL",   new long[] { 0, 0, 0, 30, 100, 300 } },
				{ "BOOK",  new long[] { 0, 0, 0, 25, 80, 250 } },
				{ "A",     new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "K",     new long[] { 0, 0, 0, 15, 50, 150 } },
				{ "Q",     new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "J",     new long[] { 0, 0, 0, 10, 30, 100 } },
				{ "TEN",   new long[] { 0, 0, 0, 5, 20, 80 } },
				{ "NINE",  new long[] { 0, 0, 0, 5, 20, 80 } },
			};
			this.ScatterPays = new long[] { 0, 0, 0, 2, 10, 50 };
			this.FreeSpinsAwarded = 8;
			this.BetsPerLine = new double[] { 1, 2, 5, 10, 20, 50, 100 };
		}
	}
}
