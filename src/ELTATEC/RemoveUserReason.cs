namespace ELTATEC
{
	/// <summary>
	/// Why the server took a user out of a room or logged it out; converted from the wire by number.
	/// </summary>
	public enum RemoveUserReason
	{
		UnKnown = 0,
		User,
		Kick,
		Kill,
		Die,
		GS,
		GC,
		KickByAdmin,
	}
}
