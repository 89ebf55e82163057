namespace EVDALIX.Tools
{
	/// <summary>
	/// Currency sign put before an amount by CommonTools.MoneyFormat.
	/// </summary>
	public enum MoneyCurrency
	{
		None,
	}
}
