/*
 * Plain containers: an array of pools, each holding a Symbol list.
 */
namespace EVDALIX.Games.H0
{
	public class SymbolPoolList
	{
		public SymbolPool[] pools;
	}

	public class SymbolPool
	{
		public System.Collections.Generic.List<Symbol> symbols;
	}
}
