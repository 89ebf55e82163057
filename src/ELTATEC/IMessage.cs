namespace ELTATEC
{
	/// <summary>
	/// Every library message, sent or received, reports the category of its datagram.
	/// </summary>
	public interface IMessage
	{
		MessageCategory Category { get; }
	}
}
