/*
 * Thrift messages built on ThriftStruct, where each class's tagged properties are its fields and
 * MessageType numbers the five kinds from 1. Every message has Request_key at id 1. All but
 * ReqFriendLocations also carry Gsns at id 2, encoded as a Thrift list of I64.
 */
using System.Collections.Generic;

namespace bridetia.klp.protocol.client_to_friends
{
	// Client to friends. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kReqUserLocations = 1,
		kReqFriendLocations = 2,
		kReqUpdateFriends = 3,
		kReqAddFriends = 4,
		kReqRemoveFriends = 5,
	}

	public class ReqUserLocations : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public List<long> Gsns { get { return this.Get<List<long>>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// With only a request key, this encodes as field 1 then Stop, or just Stop when the key was
	/// never set.
	/// </summary>
	public class ReqFriendLocations : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class ReqUpdateFriends : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public List<long> Gsns { get { return this.Get<List<long>>(); } set { this.Set(value); } }
	}

	public class ReqAddFriends : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public List<long> Gsns { get { return this.Get<List<long>>(); } set { this.Set(value); } }
	}

	public class ReqRemoveFriends : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public List<long> Gsns { get { return this.Get<List<long>>(); } set { this.Set(value); } }
	}
}
