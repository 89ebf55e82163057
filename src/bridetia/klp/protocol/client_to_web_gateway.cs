using System.Collections.Generic;

namespace bridetia.klp.protocol.client_to_web_gateway
{
	// Client to web gateway. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kReqBribevelBusinessContents = 1,
	}

	public class ReqBribevelBusinessContents : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public string Url { get { return this.Get<string>(); } set { this.Set(value); } }
		[Field(3)] public byte[] Business_contents_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
		[Field(4)] public bool Compress { get { return this.Get<bool>(); } set { this.Set(value); } }
	}
}
