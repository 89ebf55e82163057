namespace ELTATEC
{
	/// <summary>
	/// A message the library handles itself (keep-alive, forwarding, pause) and never hands to the game.
	/// </summary>
	public interface IPrivateMessage : IMessage, ISendInfo
	{
		PrivateMessageType MessageType { get; set; }
	}
}
