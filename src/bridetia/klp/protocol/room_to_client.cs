using System.Collections.Generic;

namespace bridetia.klp.protocol.room_to_client
{
	// Room to client. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kForwardFromRoomContents = 1,
	}

	public class ForwardFromRoomContents : ThriftStruct
	{
		[Field(1)] public byte[] Contents_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}
}
