namespace EVDALIX.Games.A0
{
	/// <summary>
	/// The special symbols of A0 by their pay-table rows (the kinds of SlotLogic.Kind).
	/// </summary>
	public enum KindSymbol
	{
		Scatter = (int)SlotLogic.Kind.Scatter,
		Bonus = (int)SlotLogic.Kind.Bonus,
	}
}
