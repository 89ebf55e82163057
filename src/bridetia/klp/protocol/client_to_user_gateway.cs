/*
 * Twelve ThriftStruct messages numbered 1 to 12 in MessageType. Most open with Request_key at id
 * 1; ForwardMessage, NtfPause and NtfResume are the exceptions. byte[] fields travel as Thrift
 * binary, and the rest are I32, I64, bool or string.
 */
using System.Collections.Generic;

namespace bridetia.klp.protocol.client_to_user_gateway
{
	// Client to user gateway. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kReqVersion = 1,
		kReqLogin = 2,
		kReqLogout = 3,
		kForwardMessage = 4,
		kPing = 5,
		kPong = 6,
		kNtfPause = 7,
		kNtfResume = 8,
		kReqCreateAndJoinRoom = 9,
		kReqJoinRoom = 10,
		kReqRandomJoinRoom = 11,
		kReqLeaveRoom = 12,
	}

	/// <summary>
	/// All six fields are int, so each goes on the wire as I32, and only the assigned ones are
	/// sent.
	/// </summary>
	public class ReqVersion : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public int Ssn { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(3)] public int Klp_client { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public int Klp_protocol { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(5)] public int Contents_client { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(6)] public int Contents_protocol { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class ReqLogin : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public int Ssn { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(3)] public int Membership_type { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public byte[] Member_info { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	public class ReqLogout : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// The class's table builds only if WireType maps ForwardType, for example as an enum giving
	/// I32; otherwise it throws NotSupportedException. Server_type sits at id 1 here, but at id 2
	/// in the user_gateway_to_client ForwardMessage.
	/// </summary>
	public class ForwardMessage : ThriftStruct
	{
		[Field(1)] public int Server_type { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public byte[] Enveloped_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
		[Field(3)] public ForwardType Forward_type { get { return this.Get<ForwardType>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// Ping and Pong have the same fields and ids. Read matches only ids and wire types, so bytes
	/// written by one read back fully into the other.
	/// </summary>
	public class Ping : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public long Time_stamp { get { return this.Get<long>(); } set { this.Set(value); } }
	}

	public class Pong : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public long Time_stamp { get { return this.Get<long>(); } set { this.Set(value); } }
	}

	public class NtfPause : ThriftStruct
	{
		[Field(1)] public int Pause_time_sec { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// This class has no tagged properties, so Write sends only Stop and Read skips every field it
	/// meets.
	/// </summary>
	public class NtfResume : ThriftStruct
	{
	}

	public class ReqCreateAndJoinRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		/// <summary>
		/// User_info and Room_option are raw byte arrays, and a null one is left out of the
		/// message.
		/// </summary>
		[Field(3)] public byte[] User_info { get { return this.Get<byte[]>(); } set { this.Set(value); } }
		[Field(4)] public byte[] Room_option { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	public class ReqJoinRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public long Room_id { get { return this.Get<long>(); } set { this.Set(value); } }
		[Field(3)] public byte[] User_info { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	public class ReqRandomJoinRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(3)] public byte[] User_info { get { return this.Get<byte[]>(); } set { this.Set(value); } }
		[Field(4)] public string Search_condition { get { return this.Get<string>(); } set { this.Set(value); } }
		[Field(5)] public byte[] Room_option { get { return this.Get<byte[]>(); } set { this.Set(value); } }
		/// <summary>
		/// Like every value-type field, an unset Auto_create sends nothing while one set to false
		/// is sent. Both read back as false.
		/// </summary>
		[Field(6)] public bool Auto_create { get { return this.Get<bool>(); } set { this.Set(value); } }
	}

	public class ReqLeaveRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
	}
}
