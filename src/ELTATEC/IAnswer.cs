namespace ELTATEC
{
	/// <summary>
	/// A message the server sends to the game (answer or notice).
	/// </summary>
	public interface IAnswer : IMessage, ISendInfo
	{
		AnsMessageType MessageType { get; }
	}
}
