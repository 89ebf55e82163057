/*
 * Web gateway messages to the client: an answer to a business-contents request and an unrequested
 * notification, both Thrift structs whose properties map to the field ids in their attributes.
 */
using System.Collections.Generic;

namespace bridetia.klp.protocol.web_gateway_to_client
{
	// Web gateway to client. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kAnsBribevelBusinessContents = 1,
		kNtfBribevelBusinessContents = 2,
	}

	public class AnsBribevelBusinessContents : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		/// <summary>
		/// Outcome of the request as an error code and text, a struct from the error namespace.
		/// </summary>
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(3)] public string Url { get { return this.Get<string>(); } set { this.Set(value); } }
		[Field(4)] public bool Compressed { get { return this.Get<bool>(); } set { this.Set(value); } }
		[Field(5)] public byte[] Business_contents_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	public class NtfBribevelBusinessContents : ThriftStruct
	{
		/// <summary>
		/// Unlike the answer, carries only the message bytes: no request key, result, URL or
		/// compression flag.
		/// </summary>
		[Field(1)] public byte[] Business_contents_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}
}
