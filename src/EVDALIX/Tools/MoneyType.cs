namespace EVDALIX.Tools
{
	/// <summary>
	/// How CommonTools.MoneyFormat writes an amount: shortened with a unit (Normal), every digit (FullMoney),
	/// or in one unit only (OneUnit).
	/// </summary>
	public enum MoneyType
	{
		Normal,
		FullMoney,
		OneUnit,
	}
}
