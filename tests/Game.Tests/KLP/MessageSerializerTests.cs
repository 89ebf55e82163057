/*
 * Round-trips every KLP request and answer kind between the library's message classes and the
 * Thrift protocol classes. Requests are serialized by MessageSerializer, unwrapped from the user
 * gateway's ForwardMessage when bound for a backend server, and read into the Thrift class
 * ThriftFactory gives for their category and type. They are then compared field by field through
 * reflection. Answers are built as Thrift objects, serialized, wrapped as the gateway does for
 * backend kinds, passed through Datagram's byte form, and read back by MessageSerializer. A
 * delegate per kind then checks them. The two data members feed xUnit theories one row per kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ELTATEC;
using Thrift.Protocol;
using Xunit;
using P = bridetia.klp.protocol;

namespace Game.Tests.KLP
{
	/// <summary>
	/// Every request and answer kind through MessageSerializer: a request is read back the way the
	/// gateway reads it (envelope first), an answer is written the way the gateway writes it.
	/// </summary>
	public class MessageSerializerTests
	{
		/// <summary>
		/// Five bytes mixing zero with values above 127, used wherever a field is raw bytes so
		/// content is compared byte for byte.
		/// </summary>
		static readonly byte[] Blob = { 0, 1, 2, 250, 255 };

		/// <summary>
		/// A row holds the kind's name for the test list and the request. It also holds the backend
		/// server type the request must be wrapped for, or null when it goes to the user gateway
		/// itself. Last come flat pairs of Thrift property name and expected value.
		/// </summary>
		static object[] Req(IMessage request, int? serverType, params object[] fields)
		{
			return new object[] { request.GetType().Name, request, serverType, fields };
		}

		public static IEnumerable<object[]> Requests()
		{
			// Klp_client and Klp_protocol are filled by the library from its own constants, not
			// from the request.
			yield return Req(new ELTATEC.ReqVersion { Key = 1, SSN = 2, ContentsClientVersion = 3, ContentsProtocolVersion = 4 }, null,
				"Request_key", 1, "Ssn", 2, "Klp_client", KLPAttributes.LibraryVersion, "Klp_protocol", P.Constants.klp_protocol_version, "Contents_client", 3, "Contents_protocol", 4);
			// Enums go over as numbers, Selledor2 as 2 and BribevelLoginYYYYMMDD as 1, and text
			// such as MemberInfo as UTF-8 bytes.
			yield return Req(new ELTATEC.ReqLogin { Key = 5, SSN = ELTATEC.SSN.Selledor2, MembershipType = ELTATEC.MembershipType.BribevelLoginYYYYMMDD, MemberInfo = "ver2|{}" }, null,
				"Request_key", 5, "Ssn", 2, "Membership_type", 1, "Member_info", Encoding.UTF8.GetBytes("ver2|{}"));
			yield return Req(new ELTATEC.ReqLogout { Key = 6 }, null, "Request_key", 6);
			// A time stamp of 2^41 shows the field keeps more than 32 bits.
			yield return Req(new ELTATEC.Ping { Key = 21, TimeStamp = 1L << 41 }, null, "Request_key", 21, "Time_stamp", 1L << 41);
			yield return Req(new ELTATEC.Pong { Key = 22, TimeStamp = 3 }, null, "Request_key", 22, "Time_stamp", 3L);
			// ForwardMessage is itself the envelope, so the row has no server type; its ServerType
			// lands in Server_type.
			yield return Req(new ELTATEC.ForwardMessage { ContentsMessage = Blob, ServerType = 5 }, null, "Enveloped_message", Blob, "Server_type", 5);
			// A pause of 30.7 s is sent as 30 whole seconds.
			yield return Req(new ELTATEC.NtfPause { PauseTime = 30.7 }, null, "Pause_time_sec", 30);
			yield return Req(new ELTATEC.NtfResume(), null);
			// RoomOption given as bytes is sent as is, while UserInfo given as text becomes its
			// UTF-8 bytes.
			yield return Req(new ELTATEC.ReqCreateAndJoinRoom { Key = 7, CategoryID = 30207, UserInfo = "{\"GSN\":1}", RoomOption = Blob }, null,
				"Request_key", 7, "Category_id", 30207, "User_info", Encoding.UTF8.GetBytes("{\"GSN\":1}"), "Room_option", Blob);
			yield return Req(new ELTATEC.ReqJoinRoom { Key = 8, RoomID = 1L << 40, UserInfo = Blob }, null,
				"Request_key", 8, "Room_id", 1L << 40, "User_info", Blob);
			yield return Req(new ELTATEC.ReqRandomJoinRoom { Key = 9, CategoryID = 30207, UserInfo = Blob, SearchCondition = "ver2|type=default", RoomOption = Blob, AutoCreate = false }, null,
				"Request_key", 9, "Category_id", 30207, "User_info", Blob, "Search_condition", "ver2|type=default", "Room_option", Blob, "Auto_create", false);
			yield return Req(new ELTATEC.ReqLeaveRoom { Key = 10 }, null, "Request_key", 10);
			// From here on each row names the backend that must receive it: lobby, room, web
			// gateway or friends.
			yield return Req(new ELTATEC.ReqCategoryList { Key = 11 }, P.Constants.kLobbyServer, "Request_key", 11);
			yield return Req(new ELTATEC.ReqSearchRoom { Key = 12, MaxRoomCount = 3, CategoryID = 4, SearchCondition = "c" }, P.Constants.kLobbyServer,
				"Request_key", 12, "Max_room_count", 3, "Category_id", 4, "Search_condition", "c");
			// Room ids include a negative one, -2, which must come through unchanged.
			yield return Req(new ELTATEC.ReqRoomInfoList { Key = 13, RoomIDs = new List<long> { 1, -2 } }, P.Constants.kLobbyServer,
				"Request_key", 13, "Room_ids", new List<long> { 1, -2 });
			yield return Req(new ELTATEC.ForwardToLobbyContents { Key = 14, ContentsMessage = Blob }, P.Constants.kLobbyServer,
				"Request_key", 14, "Contents_message", Blob);
			yield return Req(new ELTATEC.ForwardToRoomContents { ContentsMessage = Blob }, P.Constants.kRoomServer, "Contents_message", Blob);
			// Compress equals whatever GZipUtil.IsSupported reports on the machine running the
			// test.
			yield return Req(new ELTATEC.ReqBribevelBusinessContents { Key = 15, URL = "http://127.0.0.1/login", BusineesContentsMessage = "{}" }, P.Constants.kWebGatewayServer,
				"Request_key", 15, "Url", "http://127.0.0.1/login", "Business_contents_message", Encoding.UTF8.GetBytes("{}"), "Compress", GZipUtil.IsSupported());
			// The Thrift form carries Ssn -1; its destination and source are checked after the
			// field loop.
			yield return Req(new ELTATEC.ForwardToObject { Destination = new ObjectId(ObjectType.User, 77), Message = "big win" }, null,
				"Ssn", -1, "Message", Encoding.UTF8.GetBytes("big win"));
			// GSN lists arrive as lists of long, compared item by item.
			yield return Req(new ELTATEC.ReqUserLocations { Key = 16, Gsns = new List<GSN> { 100, 200 } }, P.Constants.kFriendsServer,
				"Request_key", 16, "Gsns", new List<long> { 100, 200 });
			yield return Req(new ELTATEC.ReqFriendLocations { Key = 17 }, P.Constants.kFriendsServer, "Request_key", 17);
			yield return Req(new ELTATEC.ReqUpdateFriends { Key = 18, Gsns = new List<GSN> { 1 } }, P.Constants.kFriendsServer, "Request_key", 18, "Gsns", new List<long> { 1 });
			// An empty GSN list arrives as an empty list.
			yield return Req(new ELTATEC.ReqAddFriends { Key = 19, Gsns = new List<GSN>() }, P.Constants.kFriendsServer, "Request_key", 19, "Gsns", new List<long>());
			yield return Req(new ELTATEC.ReqRemoveFriends { Key = 20, Gsns = new List<GSN> { 3 } }, P.Constants.kFriendsServer, "Request_key", 20, "Gsns", new List<long> { 3 });
		}

		[Theory]
		[MemberData(nameof(Requests), DisableDiscoveryEnumeration = true)]
		public void Request_arrives_at_the_server_with_its_fields(string kind, IMessage request, int? serverType, object[] fields)
		{
			Datagram datagram = MessageSerializer.Serialize(request);

			// A null server type means the datagram must already be the request itself.
			if (serverType != null)
			{
				// Backend requests travel inside the user gateway's forward envelope.
				Assert.Equal((short)P.MessageCategory.kClientToUserGateway, datagram.Category);
				Assert.Equal((short)P.client_to_user_gateway.MessageType.kForwardMessage, datagram.Type);
				// ThriftFactory supplies an empty Thrift object for the category and type, which
				// Read fills from the body.
				var envelope = (P.client_to_user_gateway.ForwardMessage)Read(datagram, ThriftFactory.RequestThriftMessage(datagram.Category, datagram.Type));
				Assert.Equal(serverType.Value, envelope.Server_type);
				// The enveloped bytes are a whole datagram of their own, read again before the
				// checks below.
				datagram = Datagram.Deserialize(envelope.Enveloped_message, envelope.Enveloped_message.Length);
			}
			// Protocol category names start with k; dropping that first letter must give the
			// library's category name, so a protocol kAbc must meet a library Abc.
			Assert.Equal(request.Category.ToString(), EnumConverter.GetEnum<P.MessageCategory>(datagram.Category).ToString().Substring(1));

			TBase thrift = Read(datagram, ThriftFactory.RequestThriftMessage(datagram.Category, datagram.Type));
			// The request's MessageType is read through reflection, and its name must equal the
			// Thrift class name.
			Assert.Equal(request.GetType().GetProperty("MessageType").GetValue(request).ToString(), thrift.GetType().Name);
			for (int i = 0; i < fields.Length; i += 2)
			{
				object actual = thrift.GetType().GetProperty((string)fields[i]).GetValue(thrift);
				// Byte arrays and lists are compared item by item; a string is enumerable too, but
				// is compared whole.
				if (fields[i + 1] is IEnumerable expected && !(expected is string))
					Assert.Equal(expected.Cast<object>(), ((IEnumerable)actual).Cast<object>());
				else
					Assert.Equal(fields[i + 1], actual);
			}
			// The source serial -1 comes from the serializer, since the request sets only the
			// destination.
			if (thrift is P.contents_to_contents.ForwardToObject forward)
			{
				Assert.Equal(P.contents_to_contents.ObjectType.kUser, forward.Destination.Type);
				Assert.Equal(77L, forward.Destination.Serial);
				Assert.Equal(-1L, forward.Source.Serial);
			}
		}

		static P.error.Error Result(P.error.ErrorCode code, string text)
		{
			return new P.error.Error { Error_code = code, Error_string = text };
		}

		/// <summary>
		/// One room location, reused by the login-complete and friends answers.
		/// </summary>
		static P.UserLocation Location()
		{
			return new P.UserLocation { Category_id = 30207, Type = P.UserLocationType.kRoom, Room_id = 99 };
		}

		/// <summary>
		/// Category and type become their numbers through Convert.ToInt16, the form Serializer
		/// takes; the type's name labels the row.
		/// </summary>
		static object[] Ans(Enum category, Enum type, TBase thrift, Action<IMessage> check)
		{
			return new object[] { type.ToString(), Convert.ToInt16(category), Convert.ToInt16(type), thrift, check };
		}

		/// <summary>
		/// Answers are grouped by the protocol category they arrive in.
		/// </summary>
		public static IEnumerable<object[]> Answers()
		{
			var ug = P.MessageCategory.kUserGatewayToClient;
			var ok = Result(P.error.ErrorCode.kSuccess, "ok");
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kAnsVersion,
				new P.user_gateway_to_client.AnsVersion { Request_key = 1, Result = ok, Ssn = 2, Klp_server = 3, Klp_protocol = 4, Contents_server = 5, Contents_protocol = 6 },
				m => { var a = (AnsVersion)m; Assert.Equal(1, (int)a.Key); Assert.Equal(ErrorCode.Success, a.Result.Code); Assert.Equal("ok", a.Result.ErrorString);
					Assert.Equal(2, (int)a.SSN); Assert.Equal(3, a.KLPServerVersion); Assert.Equal(4, a.KLPProtocolVersion); Assert.Equal(5, a.ContentsServerVersion); Assert.Equal(6, a.ContentsProtocolVersion); });
			// A GSN of 2^33 checks that more than 32 bits survive; the error code and contents
			// result come through even on a failed login.
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kAnsLogin,
				new P.user_gateway_to_client.AnsLogin { Request_key = 2, Result = Result(P.error.ErrorCode.kContentsError, "dup"), Ip = "127.0.0.1", Port = 9000, Gsn = 1L << 33, Contents_result = "{\"error_code\":1}" },
				m => { var a = (AnsLogin)m; Assert.Equal(2, (int)a.Key); Assert.Equal(ErrorCode.ContentsError, a.Result.Code); Assert.Equal("127.0.0.1", a.ip); Assert.Equal(9000, a.port);
					Assert.Equal(1L << 33, (long)a.GSN); Assert.Equal("{\"error_code\":1}", a.ContentResult); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kAnsLogout, new P.user_gateway_to_client.AnsLogout { Request_key = 3, Result = ok },
				m => { var a = (AnsLogout)m; Assert.Equal(3, (int)a.Key); Assert.Equal(ErrorCode.Success, a.Result.Code); });
			// The relayed bytes come back as ServerMessage and the server type as ServerType.
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kErrorForwardMessage,
				new P.user_gateway_to_client.ErrorForwardMessage { Result = Result(P.error.ErrorCode.kInternal, "no route"), Enveloped_message = Blob, Server_type = P.Constants.kRoomServer },
				m => { var a = (ErrorForwardMessage)m; Assert.Equal(ErrorCode.Internal, a.Result.Code); Assert.Equal(Blob, (byte[])a.ServerMessage); Assert.Equal(P.Constants.kRoomServer, a.ServerType); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kAnsCreateAndJoinRoom,
				new P.user_gateway_to_client.AnsCreateAndJoinRoom { Request_key = 4, Result = ok, Category_id = 30207, Room_id = 5, Contents_error_code = 6 },
				m => { var a = (AnsCreateAndJoinRoom)m; Assert.Equal(4, (int)a.Key); Assert.Equal(30207, (int)a.CategoryID); Assert.Equal(5L, (long)a.RoomID); Assert.Equal(6, (int)a.ContentsErrorCode); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kAnsJoinRoom,
				new P.user_gateway_to_client.AnsJoinRoom { Request_key = 5, Result = ok, Category_id = 1, Room_id = 2, Contents_error_code = 3 },
				m => { var a = (AnsJoinRoom)m; Assert.Equal(5, (int)a.Key); Assert.Equal(1, (int)a.CategoryID); Assert.Equal(2L, (long)a.RoomID); Assert.Equal(3, (int)a.ContentsErrorCode); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kAnsRandomJoinRoom,
				new P.user_gateway_to_client.AnsRandomJoinRoom { Request_key = 6, Result = ok, Category_id = 7, Room_id = 8, Contents_error_code = 9 },
				m => { var a = (AnsRandomJoinRoom)m; Assert.Equal(6, (int)a.Key); Assert.Equal(7, (int)a.CategoryID); Assert.Equal(8L, (long)a.RoomID); Assert.Equal(9, (int)a.ContentsErrorCode); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kAnsLeaveRoom, new P.user_gateway_to_client.AnsLeaveRoom { Request_key = 7, Result = ok },
				m => { var a = (AnsLeaveRoom)m; Assert.Equal(7, (int)a.Key); Assert.Equal(ErrorCode.Success, a.Result.Code); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kNtfLeaveRoom, new P.user_gateway_to_client.NtfLeaveRoom { Reason = (int)RemoveUserReason.Kick },
				m => Assert.Equal(RemoveUserReason.Kick, ((NtfLeaveRoom)m).Reason));
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kNtfLogout, new P.user_gateway_to_client.NtfLogout { Reason = (int)RemoveUserReason.KickByAdmin },
				m => Assert.Equal(RemoveUserReason.KickByAdmin, ((NtfLogout)m).Reason));
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kNtfLoginComplete,
				new P.user_gateway_to_client.NtfLoginComplete { Is_attached = true, User_location = Location(), Session_info = Encoding.UTF8.GetBytes("{}") },
				m => { var a = (NtfLoginComplete)m; Assert.True(a.IsAttached); Assert.Equal(UserLocationType.Room, a.UserLocation.Type);
					Assert.Equal(30207, (int)a.UserLocation.CategoryID); Assert.Equal(99L, (long)a.UserLocation.RoomID); Assert.Equal("{}", (string)a.SessionInfo); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kNtfNotice, new P.user_gateway_to_client.NtfNotice { Notice_message = "1$line" },
				m => Assert.Equal("1$line", ((NtfNotice)m).NoticeMessage));
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kPing, new P.user_gateway_to_client.Ping { Request_key = 8, Time_stamp = 1234567890123 },
				m => { var a = (Ping)m; Assert.Equal(8, (int)a.Key); Assert.Equal(1234567890123, a.TimeStamp); });
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kPong, new P.user_gateway_to_client.Pong { Request_key = 9, Time_stamp = -5 },
				m => { var a = (Pong)m; Assert.Equal(9, (int)a.Key); Assert.Equal(-5, a.TimeStamp); });
			// The net library config arrives as the library's ClientLogLevel message, with its
			// text in logLevelString.
			yield return Ans(ug, P.user_gateway_to_client.MessageType.kNtfClientNetLibConfig, new P.user_gateway_to_client.NtfClientNetLibConfig { Contents = "DEBUG" },
				m => Assert.Equal("DEBUG", ((ClientLogLevel)m).logLevelString));

			var lobby = P.MessageCategory.kLobbyToClient;
			// One RoomInfo is reused, twice in the room info list so that the count is checked.
			var room = new P.RoomInfo { Category_id = 1, Ssn = 2, Room_id = 3, Room_contents_data = Blob };
			yield return Ans(lobby, P.lobby_to_client.MessageType.kAnsCategoryList,
				new P.lobby_to_client.AnsCategoryList { Request_key = 10, Result = ok, Categories = new List<P.lobby_to_client.CategoryInfo> { new P.lobby_to_client.CategoryInfo { Category_id = 4, Title = "t", Max_user_count = 5, Current_user_count = 6 } } },
				m => { var a = (AnsCategoryList)m; Assert.Equal(10, (int)a.Key); var c = Assert.Single(a.Categories);
					Assert.Equal(4, (int)c.CategoryID); Assert.Equal("t", c.Title); Assert.Equal(5, c.MaxUserCount); Assert.Equal(6, c.CurrentUserCount); });
			yield return Ans(lobby, P.lobby_to_client.MessageType.kAnsSearchRoom,
				new P.lobby_to_client.AnsSearchRoom { Request_key = 11, Result = ok, Room_infos = new List<P.RoomInfo> { room } },
				m => { var a = (AnsSearchRoom)m; Assert.Equal(11, (int)a.Key); var r = Assert.Single(a.RoomInfos);
					Assert.Equal(1, (int)r.CategoryID); Assert.Equal(2, (int)r.SSN); Assert.Equal(3L, (long)r.RoomID); Assert.Equal(Blob, (byte[])r.RoomContentsData); });
			yield return Ans(lobby, P.lobby_to_client.MessageType.kAnsRoomInfoList,
				new P.lobby_to_client.AnsRoomInfoList { Request_key = 12, Result = ok, Room_infos = new List<P.RoomInfo> { room, room } },
				m => { var a = (AnsRoomInfoList)m; Assert.Equal(12, (int)a.Key); Assert.Equal(2, a.RoomInfos.Count); });
			yield return Ans(lobby, P.lobby_to_client.MessageType.kForwardFromLobbyContents, new P.lobby_to_client.ForwardFromLobbyContents { Contents_message = Blob },
				m => Assert.Equal(Blob, (byte[])((ForwardFromLobbyContents)m).ContentsMessage));

			yield return Ans(P.MessageCategory.kRoomToClient, P.room_to_client.MessageType.kForwardFromRoomContents, new P.room_to_client.ForwardFromRoomContents { Contents_message = Blob },
				m => Assert.Equal(Blob, (byte[])((ForwardFromRoomContents)m).ContentsMessage));

			var web = P.MessageCategory.kWebGatewayToClient;
			// The body is gzipped and flagged Compressed, yet the answer's message reads as the
			// plain JSON text.
			yield return Ans(web, P.web_gateway_to_client.MessageType.kAnsBribevelBusinessContents,
				new P.web_gateway_to_client.AnsBribevelBusinessContents { Request_key = 13, Result = ok, Url = "http://127.0.0.1/lobby", Compressed = true, Business_contents_message = GZip("{\"error_code\":0}") },
				m => { var a = (AnsBribevelBusinessContents)m; Assert.Equal(13, (int)a.Key); Assert.Equal("http://127.0.0.1/lobby", a.URL); Assert.Equal("{\"error_code\":0}", (string)a.BusinessContentsMessage); });
			yield return Ans(web, P.web_gateway_to_client.MessageType.kNtfBribevelBusinessContents,
				new P.web_gateway_to_client.NtfBribevelBusinessContents { Business_contents_message = Encoding.UTF8.GetBytes("{}") },
				m => Assert.Equal("{}", (string)((NtfBribevelBusinessContents)m).BusinessContentsMessage));

			// A contents_to_contents ForwardToObject from the server is read as the library's
			// ForwardFromObject, keeping the source's type and serial.
			yield return Ans(P.MessageCategory.kContentsToContents, P.contents_to_contents.MessageType.kForwardToObject,
				new P.contents_to_contents.ForwardToObject { Ssn = -1, Source = new P.contents_to_contents.ObjectId { Type = P.contents_to_contents.ObjectType.kUser, Serial = 42 }, Destination = new P.contents_to_contents.ObjectId(), Message = Encoding.UTF8.GetBytes("win") },
				m => { var a = (ForwardFromObject)m; Assert.Equal(ObjectType.User, a.Source.type); Assert.Equal(42L, a.Source.serial); Assert.Equal("win", (string)a.Message); });

			var friends = P.MessageCategory.kFriendsToClient;
			// Location maps are keyed by GSN; entry 100 must come back with Location()'s room id
			// and type.
			var locations = new Dictionary<long, P.UserLocation> { { 100, Location() } };
			yield return Ans(friends, P.friends_to_client.MessageType.kAnsUserLocations, new P.friends_to_client.AnsUserLocations { Request_key = 14, Locations = locations },
				m => { var a = (AnsUserLocations)m; Assert.Equal(14, (int)a.Key); Assert.Equal(99L, (long)a.Locations[100].RoomID); });
			yield return Ans(friends, P.friends_to_client.MessageType.kAnsFriendLocations, new P.friends_to_client.AnsFriendLocations { Request_key = 15, Locations = locations },
				m => { var a = (AnsFriendLocations)m; Assert.Equal(15, (int)a.Key); Assert.Equal(UserLocationType.Room, a.Locations[100].Type); });
			yield return Ans(friends, P.friends_to_client.MessageType.kAnsUpdateFriends, new P.friends_to_client.AnsUpdateFriends { Request_key = 16, Result = ok },
				m => { var a = (AnsUpdateFriends)m; Assert.Equal(16, (int)a.Key); Assert.Equal(ErrorCode.Success, a.Result.Code); });
			yield return Ans(friends, P.friends_to_client.MessageType.kAnsAddFriends, new P.friends_to_client.AnsAddFriends { Request_key = 17, Result = ok },
				m => Assert.Equal(17, (int)((AnsAddFriends)m).Key));
			yield return Ans(friends, P.friends_to_client.MessageType.kAnsRemoveFriends, new P.friends_to_client.AnsRemoveFriends { Request_key = 18, Result = ok },
				m => Assert.Equal(18, (int)((AnsRemoveFriends)m).Key));
		}

		[Theory]
		[MemberData(nameof(Answers), DisableDiscoveryEnumeration = true)]
		public void Answer_from_the_server_arrives_with_its_fields(string kind, short category, short type, TBase thrift, Action<IMessage> check)
		{
			// Serializer builds the datagram from category, type and Thrift object; backend kinds
			// are then wrapped the way the gateway relays them.
			Datagram datagram = Serializer.Serialize(category, type, thrift);
			if (MessageWrapper.isFromBackMessage(category, type))
			{
				// The gateway relays backend answers inside its own forward envelope.
				var envelope = new P.user_gateway_to_client.ForwardMessage { Enveloped_message = Datagram.Serialize(datagram), Server_type = 0 };
				// The wrapper is a user gateway ForwardMessage with Server_type 0 and the inner
				// datagram as bytes.
				datagram = Serializer.Serialize((short)P.MessageCategory.kUserGatewayToClient, (short)P.user_gateway_to_client.MessageType.kForwardMessage, envelope);
			}

			// Going through the byte form checks that the datagram header and body survive, not
			// only the message mapping.
			byte[] wire = Datagram.Serialize(datagram);
			IMessage message = MessageSerializer.Deserialize(Datagram.Deserialize(wire, wire.Length));

			Assert.NotNull(message);
			check(message);
		}

		[Fact]
		public void Login_answer_naming_another_server_is_kept_by_the_library()
		{
			// A kIncorrectServer login answer naming a host and port counts as private to the
			// library, while a plain successful AnsLogin does not.
			var thrift = new P.user_gateway_to_client.AnsLogin { Request_key = 1, Result = Result(P.error.ErrorCode.kIncorrectServer, ""), Ip = "127.0.0.1", Port = 9001 };
			IMessage message = MessageSerializer.Deserialize(Serializer.Serialize((short)P.MessageCategory.kUserGatewayToClient, (short)P.user_gateway_to_client.MessageType.kAnsLogin, thrift));

			Assert.True(AnswerMessageConverter.IsPrivateMessage(message));
			Assert.False(AnswerMessageConverter.IsPrivateMessage(new AnsLogin { Result = new Error { Code = ErrorCode.Success } }));
		}

		/// <summary>
		/// into is null when ThriftFactory has no Thrift class for the kind, hence the assertion.
		/// The body is read with the binary protocol from an input-only stream transport.
		/// </summary>
		static TBase Read(Datagram datagram, TBase into)
		{
			Assert.NotNull(into);
			using (var stream = new MemoryStream(datagram.GetBody()))
				into.Read(new TBinaryProtocol(new Thrift.Transport.TStreamTransport(stream, null)));
			return into;
		}

		static byte[] GZip(string text)
		{
			using (var output = new MemoryStream())
			{
				// The GZipStream is disposed before ToArray so its final block and footer are in
				// the output.
				using (var gzip = new GZipStream(output, CompressionMode.Compress))
					gzip.Write(Encoding.UTF8.GetBytes(text));
				return output.ToArray();
			}
		}
	}
}
