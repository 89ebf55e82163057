namespace ELTATEC
{
	/// <summary>
	/// A message the game sends; RequestMessageConverter maps it to its Thrift form.
	/// </summary>
	public interface IRequest : IMessage, ISendInfo
	{
		ReqMessageType MessageType { get; }
	}
}
