using System.Collections.Generic;

namespace bridetia.klp.protocol
{
	// Shared types of the KLP protocol: message categories, forward kinds, server numbers, room and user location. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public static class Constants
	{
		// Server kinds of ForwardMessage.Server_type, the same numbers as ELTATEC.KLPServer.
		public const int kLobbyServer = 1;
		public const int kRoomServer = 2;
		public const int kWebGatewayServer = 3;
		public const int kFriendsServer = 4;
		public const int klp_protocol_version = 1;
	}

	public enum MessageCategory
	{
		kClientToUserGateway = 1,
		kUserGatewayToClient = 2,
		kClientToLobby = 3,
		kLobbyToClient = 4,
		kClientToRoom = 5,
		kRoomToClient = 6,
		kClientToWebGateway = 7,
		kWebGatewayToClient = 8,
		kContentsToContents = 9,
		kClientToFriends = 10,
		kFriendsToClient = 11,
	}

	public enum ForwardType
	{
		kAnycast = 0,
		kMulticast = 1,
	}

	public enum UserLocationType
	{
		kNone = 0,
		kLobby = 1,
		kRoom = 2,
	}

	public class RoomInfo : ThriftStruct
	{
		[Field(1)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public int Ssn { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(3)] public long Room_id { get { return this.Get<long>(); } set { this.Set(value); } }
		[Field(4)] public byte[] Room_contents_data { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	public class UserLocation : ThriftStruct
	{
		[Field(1)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public UserLocationType Type { get { return this.Get<UserLocationType>(); } set { this.Set(value); } }
		[Field(3)] public long Room_id { get { return this.Get<long>(); } set { this.Set(value); } }
	}
}
