/*
 * Five ThriftStruct messages numbered 1 to 5 in MessageType, each with Request_key at id 1. Two
 * carry a Locations map at id 2, and the other three carry a Result of type error.Error there.
 */
using System.Collections.Generic;

namespace bridetia.klp.protocol.friends_to_client
{
	// Friends to client. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kAnsUserLocations = 1,
		kAnsFriendLocations = 2,
		kAnsUpdateFriends = 3,
		kAnsAddFriends = 4,
		kAnsRemoveFriends = 5,
	}

	public class AnsUserLocations : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		/// <summary>
		/// Locations is written as a Thrift map with I64 keys. Each UserLocation value gets no null
		/// check, unlike top-level fields, and a key repeated on read keeps its last value.
		/// </summary>
		[Field(2)] public Dictionary<long, UserLocation> Locations { get { return this.Get<Dictionary<long, UserLocation>>(); } set { this.Set(value); } }
	}

	public class AnsFriendLocations : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public Dictionary<long, UserLocation> Locations { get { return this.Get<Dictionary<long, UserLocation>>(); } set { this.Set(value); } }
	}

	public class AnsUpdateFriends : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		/// <summary>
		/// WireType must map error.Error, or building this class's table throws
		/// NotSupportedException.
		/// </summary>
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
	}

	public class AnsAddFriends : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
	}

	public class AnsRemoveFriends : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
	}
}
