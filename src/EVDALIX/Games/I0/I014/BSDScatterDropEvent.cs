/*
 * Event arguments carrying one readable and writable symbol count.
 */
using EVDALIX.Games.I0;


namespace EVDALIX.Games.I0.I014
{
	public class BSDScatterDropEvent : System.EventArgs
	{
		private int count;

		public int SymbolCount
		{
			get{ return count; }
			set{ count = value; }
		}
	}
}
