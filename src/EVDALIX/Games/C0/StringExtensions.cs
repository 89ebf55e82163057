namespace EVDALIX.Games.C0
{
	/// <summary>
	/// Formatting shorthand the C0 server emulator writes its log lines with.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>string.Format with the receiver as the format: "TABLE:{0}".FormatEx(1).</summary>
		public static string FormatEx(this string format, params object[] args)
		{
			return string.Format(format, args);
		}
	}
}
