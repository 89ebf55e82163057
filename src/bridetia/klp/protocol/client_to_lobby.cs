/*
 * Four ThriftStruct messages, numbered 1 to 4 in MessageType, each with Request_key at id 1.
 * ReqSearchRoom adds a count, a category id and a search string, and ReqRoomInfoList adds a list
 * of I64 room ids.
 */
using System.Collections.Generic;

namespace bridetia.klp.protocol.client_to_lobby
{
	// Client to lobby. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kReqCategoryList = 1,
		kReqSearchRoom = 2,
		kReqRoomInfoList = 3,
		kForwardToLobbyContents = 4,
	}

	public class ReqCategoryList : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class ReqSearchRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		/// <summary>
		/// An unset Max_room_count reads back as 0 through Get but is not sent at all.
		/// </summary>
		[Field(2)] public int Max_room_count { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(3)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public string Search_condition { get { return this.Get<string>(); } set { this.Set(value); } }
	}

	public class ReqRoomInfoList : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public List<long> Room_ids { get { return this.Get<List<long>>(); } set { this.Set(value); } }
	}

	public class ForwardToLobbyContents : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		/// <summary>
		/// byte[] maps to Thrift binary, so these bytes pass through as given. A null array is left
		/// out like any unset field.
		/// </summary>
		[Field(2)] public byte[] Contents_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}
}
