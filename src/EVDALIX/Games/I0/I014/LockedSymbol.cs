namespace EVDALIX.Games.I0.I014
{
	/// <summary>
	/// Locked symbol is a symbol occuerring in the base game on the beginning of the free spins that need to be locked
	/// in place with their specific column/row and drawn as big symbols
	/// </summary>
	public class LockedSymbol
	{
		/// <summary>
		/// current symbol
		/// </summary>
		public string Symbol;
		/// <summary>
		/// column in which this symbol is locked
		/// </summary>
		public int Column;
		/// <summary>
		/// row in which this symbol is locked
		/// </summary>
		public int Row;

		/// <summary>
		/// Column and row are stored as given; the BSD spin summary passes the reel position and
		/// the symbol index.
		/// </summary>
		public LockedSymbol(string symbol, int column, int row)
		{
			this.Column = column;
			this.Symbol = symbol;
			this.Row = row;
		}
	}
}
