namespace ELTATEC
{
	/// <summary>
	/// Where a user is. Names are the Thrift names without the leading "k".
	/// </summary>
	public enum UserLocationType
	{
		None = 0,
		Lobby,
		Room,
	}
}
