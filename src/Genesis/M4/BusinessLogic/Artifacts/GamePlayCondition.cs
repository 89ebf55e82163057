/*
 * Holds a points symbol with a minimum and a maximum points bound.
 */
namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class GamePlayCondition
	{
		public string PointsSymbol;

		public int MinPoints;

		public int MaxPoints;
	}
}
