using System.Collections.Generic;

namespace bridetia.klp.protocol.client_to_room
{
	// Client to room. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kForwardToRoomContents = 1,
	}

	public class ForwardToRoomContents : ThriftStruct
	{
		[Field(1)] public byte[] Contents_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}
}
