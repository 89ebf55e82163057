namespace EVDALIX
{
	/// <summary>
	/// Screen aspect buckets chosen by UIDisplayRatio.GetRatio.
	/// </summary>
	public enum DisplayRatio
	{
		Ratio_Invalid,
		Ratio_16_9,
		Ratio_5_3,
		Ratio_8_5,
		Ratio_3_2,
		Ratio_4_3,
	}
}
