/*
 * Win result kinds for this game: none, line win or scatter win.
 */
namespace EVDALIX.Games.H0
{
	public enum Rank
	{
		Nothing = 0,
		Line,
		Scatter,
	}
}
