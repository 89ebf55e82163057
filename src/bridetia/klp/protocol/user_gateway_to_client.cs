/*
 * Sixteen ThriftStruct messages numbered 1 to 16 in MessageType. Answers keep Request_key at id 1
 * and a Result of type error.Error at id 2. The notifications and forwarded messages have no
 * request key, and NtfLoginComplete nests a UserLocation.
 */
using System.Collections.Generic;

namespace bridetia.klp.protocol.user_gateway_to_client
{
	// User gateway to client. Field ids and enum numbers are chosen here (the IDL is not in the tree).
	public enum MessageType
	{
		kAnsVersion = 1,
		kAnsLogin = 2,
		kAnsLogout = 3,
		kErrorForwardMessage = 4,
		kAnsCreateAndJoinRoom = 5,
		kAnsJoinRoom = 6,
		kAnsRandomJoinRoom = 7,
		kAnsLeaveRoom = 8,
		kNtfLeaveRoom = 9,
		kNtfLogout = 10,
		kNtfLoginComplete = 11,
		kNtfNotice = 12,
		kForwardMessage = 13,
		kPing = 14,
		kPong = 15,
		kNtfClientNetLibConfig = 16,
	}

	/// <summary>
	/// Ids 3 to 7 hold Ssn and four int version fields. Each is one id later than its counterpart
	/// in ReqVersion, because Result takes id 2.
	/// </summary>
	public class AnsVersion : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(3)] public int Ssn { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public int Klp_server { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(5)] public int Klp_protocol { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(6)] public int Contents_server { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(7)] public int Contents_protocol { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class AnsLogin : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		/// <summary>
		/// Ip is a string and Port an int sent as I32. If the answer lacks them, Get returns null
		/// and 0.
		/// </summary>
		[Field(3)] public string Ip { get { return this.Get<string>(); } set { this.Set(value); } }
		[Field(4)] public int Port { get { return this.Get<int>(); } set { this.Set(value); } }
		/// <summary>
		/// Gsn is long, so it is sent as I64, matching the long Gsns lists of the friends messages.
		/// </summary>
		[Field(5)] public long Gsn { get { return this.Get<long>(); } set { this.Set(value); } }
		[Field(6)] public string Contents_result { get { return this.Get<string>(); } set { this.Set(value); } }
	}

	public class AnsLogout : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// Unlike the answers, this has no request key and puts Result first at id 1, then the bytes at
	/// id 2 and Server_type at id 3.
	/// </summary>
	public class ErrorForwardMessage : ThriftStruct
	{
		[Field(1)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(2)] public byte[] Enveloped_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
		[Field(3)] public int Server_type { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// AnsCreateAndJoinRoom, AnsJoinRoom and AnsRandomJoinRoom share this exact layout of ids and
	/// types, so any of them reads the others' bytes fully.
	/// </summary>
	public class AnsCreateAndJoinRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(3)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public long Room_id { get { return this.Get<long>(); } set { this.Set(value); } }
		/// <summary>
		/// Contents_error_code is a plain int at id 5, kept apart from the error.Error Result at id
		/// 2.
		/// </summary>
		[Field(5)] public int Contents_error_code { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class AnsJoinRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(3)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public long Room_id { get { return this.Get<long>(); } set { this.Set(value); } }
		[Field(5)] public int Contents_error_code { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class AnsRandomJoinRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
		[Field(3)] public int Category_id { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(4)] public long Room_id { get { return this.Get<long>(); } set { this.Set(value); } }
		[Field(5)] public int Contents_error_code { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class AnsLeaveRoom : ThriftStruct
	{
		[Field(1)] public int Request_key { get { return this.Get<int>(); } set { this.Set(value); } }
		[Field(2)] public error.Error Result { get { return this.Get<error.Error>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// NtfLeaveRoom and NtfLogout each hold a single int Reason at id 1.
	/// </summary>
	public class NtfLeaveRoom : ThriftStruct
	{
		[Field(1)] public int Reason { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	public class NtfLogout : ThriftStruct
	{
		[Field(1)] public int Reason { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// User_location is nested: Write calls its own Write, and Read builds one with Activator.
	/// UserLocation therefore needs a public parameterless constructor.
	/// </summary>
	public class NtfLoginComplete : ThriftStruct
	{
		[Field(1)] public bool Is_attached { get { return this.Get<bool>(); } set { this.Set(value); } }
		[Field(2)] public UserLocation User_location { get { return this.Get<UserLocation>(); } set { this.Set(value); } }
		[Field(3)] public byte[] Session_info { get { return this.Get<byte[]>(); } set { this.Set(value); } }
	}

	public class NtfNotice : ThriftStruct
	{
		[Field(1)] public string Notice_message { get { return this.Get<string>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// Same name as the client_to_user_gateway class, but with the ids swapped: here
	/// Enveloped_message is 1 and Server_type is 2. If these bytes are read with that class, id 1
	/// arrives as String where I32 is declared and is skipped. Id 2 is skipped the same way, so
	/// neither field is filled.
	/// </summary>
	public class ForwardMessage : ThriftStruct
	{
		[Field(1)] public byte[] Enveloped_message { get { return this.Get<byte[]>(); } set { this.Set(value); } }
		[Field(2)] public int Server_type { get { return this.Get<int>(); } set { this.Set(value); } }
	}

	/// <summary>
	/// Same fields and ids as the Ping and Pong of client_to_user_gateway.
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

	public class NtfClientNetLibConfig : ThriftStruct
	{
		/// <summary>
		/// Contents is a string at id 1, null when not sent.
		/// </summary>
		[Field(1)] public string Contents { get { return this.Get<string>(); } set { this.Set(value); } }
	}
}
