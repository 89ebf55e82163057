namespace ELTATEC
{
	/// <summary>
	/// Result of an answer: a code and the server's text.
	/// </summary>
	public struct Error
	{
		public ErrorCode Code;
		public string ErrorString;
	}
}
