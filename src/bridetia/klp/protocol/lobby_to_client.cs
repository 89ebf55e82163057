/*
 * Four ThriftStruct messages numbered 1 to 4 in MessageType, plus CategoryInfo, a struct nested
 * inside one of them. The three with Request_key carry a Result of type error.Error at id 2 and a
 * list at id 3.
 */
using System.Collections.Generic;

namespace bridetia.klp.protocol.lobby_to_client
{
	// Lobby to client. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kAnsCategoryList = 1,
		kAnsSearchRoom = 2,
		kAnsRoomInfoList = 3,
		kForwardFromLobbyContents = 4,
	}

	public class AnsCategoryList : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		/// <summary>
		/// Each CategoryInfo is written as a nested struct. On read, it is created through
		/// Activator with its implicit parameterless constructor and then fills its own fields.
		/// </summary>
		[Field(3)] public List<CategoryInfo> Categories { get { return this.Get<List<CategoryInfo>>(); } set { this.Set(value); } }
	}

	public class AnsSearchRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(3)] public List<RoomInfo> Room_infos { get { return this.Get<List<RoomInfo>>(); } set { this.Set(value); } }
	}

	public class AnsRoomInfoList : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(3)] public List<RoomInfo> Room_infos { get { return this.Get<List<RoomInfo>>(); } set { this.Set(value); } }
	}

	public class ForwardFromLobbyContents : ThriftStruct
	{
		/// <summary>
		/// Carries only the contents bytes at id 1, with no request key.
		/// </summary>
		[Field(1)] public byte[] Contents_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// Its unset int fields are omitted when written and read back as 0 through Get.
	/// </summary>
	public class CategoryInfo : ThriftStruct
	{
		[Field(1)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public string Title { get { return this.Get<string>(); } set { this.Set(value); } }
		[Field(3)] public int Max_user_count { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public int Current_user_count { get { return this.Get<int>(); } set { this.Set(value); } }
	}
}
