namespace ELTATEC
{
	/// <summary>
	/// Messages the library handles itself. Names are the Thrift type names without the leading "k".
	/// </summary>
	public enum PrivateMessageType
	{
		Ping = 1,
		Pong,
		ForwardMessage,
		NtfPause,
		NtfResume,
		ClientLogLevel,
	}
}
