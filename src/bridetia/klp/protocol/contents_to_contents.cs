using System.Collections.Generic;

namespace bridetia.klp.protocol.contents_to_contents
{
	// Contents to contents (both directions). Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kForwardToObject = 1,
	}

	public enum ObjectType
	{
		kUser = 0,
	}

	public class ForwardToObject : ThriftStruct
	{
		[Field(1)] public int Ssn { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public ObjectId Source { get { return this.Get<ObjectId>(); } set { this.Set(value); } }
		[Field(3)] public ObjectId Destination { get { return this.Get<ObjectId>(); } set { this.Set(value); } }
		[Field(4)] public byte[] Message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	public class ObjectId : ThriftStruct
	{
		[Field(1)] public ObjectType Type { get { return this.Get<ObjectType>(); } set { this.Set(value); } }
		[Field(2)] public long Serial { get { return this.Get<long>(); } set { this.Set(value); } }
	}
}
