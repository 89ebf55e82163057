namespace ELTATEC
{
	/// <summary>
	/// Result codes of answers. Names are the Thrift error names without the leading "k".
	/// </summary>
	public enum ErrorCode
	{
		Success = 0,
		Internal,
		IncorrectServer,
		ContentsError,
	}
}
