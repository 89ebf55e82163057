/*
 * Turns outgoing client messages into Thrift protocol objects, plus the numeric category and type
 * codes that identify them on the wire. The IMessage entry point routes requests and private
 * messages to their overloads. Each overload maps its category and message type enums to shorts,
 * asks ThriftFactory for an empty Thrift object of that pair, and then fills its fields from the
 * library message. Requests are handed to a per-category Process method that switches on the
 * message type, casts both sides to the concrete classes and copies keys, ids and payloads across.
 * Callers should rely on the returned bool, since some false paths still leave a created object in
 * the out parameter.
 */
using System;
using bridetia.klp.protocol;
using bridetia.klp.protocol.client_to_user_gateway;
using bridetia.klp.protocol.client_to_lobby;
using bridetia.klp.protocol.client_to_room;
using bridetia.klp.protocol.client_to_web_gateway;
using bridetia.klp.protocol.contents_to_contents;
using bridetia.klp.protocol.client_to_friends;
using Thrift.Protocol;

namespace ELTATEC
{
	public class RequestMessageConverter
	{
		/// <summary>
		/// Single entry point for any message. Requests and private messages go to their overloads;
		/// anything else returns false with category and type set to -1 and no message.
		/// </summary>
		public static bool ConvertToThriftMessage(IMessage message, out short category, out short type, out TBase thriftMessage)
		{
            if (message is IRequest)
            {
                return ConvertToThriftMessage(message as IRequest, out category, out type, out thriftMessage);
            }
            else if (message is IPrivateMessage)
            {
                return ConvertToThriftMessage(message as IPrivateMessage, out category, out type, out thriftMessage);
            }
            else
            {
                category = -1;
                type = -1;
				thriftMessage = null;
				return false;
            }
		}
		
		/// <summary>
		/// The category code is computed before the switch, so it stays set even when the default
		/// branch rejects the category with type 0.
		/// </summary>
		public static bool ConvertToThriftMessage(IRequest request, out short category, out short type, out TBase thriftMessage)
		{
			category = (short)EnumConverter.GetEnum<bridetia.klp.protocol.MessageCategory>(request.Category);
			switch(request.Category)
			{
			  // Each case follows the same order: cast the request to its category base, map its
			  // message type to that category's own protocol enum, create the blank Thrift object
			  // for the category and type pair, then let a Process method fill it. The type must
			  // be mapped first because ThriftFactory selects the object from both codes.
			  case MessageCategory.ClientToUserGateway:
			  {
			  	ReqGateway message = request as ReqGateway;
			  	type = (short)EnumConverter.GetEnum<bridetia.klp.protocol.client_to_user_gateway.MessageType>(request.MessageType);
			  	thriftMessage = ThriftFactory.RequestThriftMessage(category, type);
			  	return ProcessUserGatewayMessage(message, ref thriftMessage);
			  } 
			  // Lobby, room, web gateway and friends requests share the
			  // ProcessBackendServerMessage name. Overload resolution picks the body from the
			  // static type of the cast request.
			  case MessageCategory.ClientToLobby:
			  {
			  	ReqLobby message = request as ReqLobby;
			  	type = (short)EnumConverter.GetEnum<bridetia.klp.protocol.client_to_lobby.MessageType>(request.MessageType);
			  	thriftMessage = ThriftFactory.RequestThriftMessage(category, type);
			  	return ProcessBackendServerMessage(message, ref thriftMessage);
			  } 
			  case MessageCategory.ClientToRoom:
			  {
			  	ReqRoom message = request as ReqRoom;
			  	type = (short)EnumConverter.GetEnum<bridetia.klp.protocol.client_to_room.MessageType>(request.MessageType);
			  	thriftMessage = ThriftFactory.RequestThriftMessage(category, type);
			  	return ProcessBackendServerMessage(message, ref thriftMessage);
			  } 
			  case MessageCategory.ClientToWebGateway:
			  {
			  	ReqWebGateway message = request as ReqWebGateway;
			  	type = (short)EnumConverter.GetEnum<bridetia.klp.protocol.client_to_web_gateway.MessageType>(request.MessageType);
			  	thriftMessage = ThriftFactory.RequestThriftMessage(category, type);
			  	return ProcessBackendServerMessage(message, ref thriftMessage);
			  } 
			  // Contents-to-contents requests get their own filler because they build object ids
			  // rather than request keys.
			  case MessageCategory.ContentsToContents:
			  {
			  	ReqContents message = request as ReqContents;
			  	type = (short)EnumConverter.GetEnum<bridetia.klp.protocol.contents_to_contents.MessageType>(request.MessageType);
			  	thriftMessage = ThriftFactory.RequestThriftMessage(category, type);
			  	return ProcessContentsToContentsMessage(message, ref thriftMessage);
			  }
			  case MessageCategory.ClientToFriends:
			  {
			  	ReqFriends message = request as ReqFriends;
			  	type = (short)EnumConverter.GetEnum<bridetia.klp.protocol.client_to_friends.MessageType>(request.MessageType);
			  	thriftMessage = ThriftFactory.RequestThriftMessage(category, type);
			  	return ProcessBackendServerMessage(message, ref thriftMessage);
			  }
			  // An unknown category yields no object and type 0; the category code computed above
			  // is left in place.
			  default:
			    thriftMessage = null;
			    type = 0;
			    return false;
		    }
	    }

		/// <summary>
		/// Private messages always take their type code from the user-gateway enum, whatever their
		/// category. The factory result is checked for null before any field is written, so an
		/// unknown pair returns false with no message.
		/// </summary>
		public static bool ConvertToThriftMessage(IPrivateMessage privateMessage, out short category, out short type, out TBase thriftMessage)
		{
			category = (short)EnumConverter.GetEnum<bridetia.klp.protocol.MessageCategory>(privateMessage.Category);
			type = (short)EnumConverter.GetEnum<bridetia.klp.protocol.client_to_user_gateway.MessageType>(privateMessage.MessageType);
			thriftMessage = ThriftFactory.RequestThriftMessage(category, type);
			if(thriftMessage == null) return false;
		  	// Cases are keyed by the library's PrivateMessageType. An unlisted type returns false
		  	// while the created Thrift object is still in the out parameter.
		  	switch(privateMessage.MessageType)
		  	{
				case PrivateMessageType.Pong:
			  	{
			  		Pong message = privateMessage as Pong;
			  		bridetia.klp.protocol.client_to_user_gateway.Pong pongMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.Pong;
			  		// The key is narrowed to the int wire field; the timestamp is copied
			  		// unchanged.
			  		pongMessage.Request_key = (int)message.Key;
			  		pongMessage.Time_stamp = message.TimeStamp;
					return true;
			  	}
				case PrivateMessageType.ForwardMessage:
			  	{
			  		ForwardMessage message = privateMessage as ForwardMessage;
			  		bridetia.klp.protocol.client_to_user_gateway.ForwardMessage forwardMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ForwardMessage;
			  		// The contents payload goes out as raw bytes, alongside the target server
			  		// type.
			  		forwardMessage.Enveloped_message = (byte[])message.ContentsMessage;
			  		forwardMessage.Server_type = message.ServerType;
					return true;
			  	}
				case PrivateMessageType.Ping:
			  	{
			  		Ping message = privateMessage as Ping;
			  		bridetia.klp.protocol.client_to_user_gateway.Ping pingMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.Ping;
			  		pingMessage.Request_key = (int)message.Key;
			  		pingMessage.Time_stamp = message.TimeStamp;
					return true;
			  	}
				case PrivateMessageType.NtfPause:
			  	{
			  		NtfPause message = privateMessage as NtfPause;
			  		bridetia.klp.protocol.client_to_user_gateway.NtfPause ntfMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.NtfPause;
			  		// Pause time is narrowed to the int Pause_time_sec field.
			  		ntfMessage.Pause_time_sec = (int)message.PauseTime;
					return true;
			  	}
				case PrivateMessageType.NtfResume:
			  	{
			  		// Resume carries no fields, so the blank factory object is sent as created.
			  		NtfResume message = privateMessage as NtfResume;
			  		bridetia.klp.protocol.client_to_user_gateway.NtfResume ntfMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.NtfResume;
					return true;
			  	}
				default: 
					return false;
			}
		}
		
		/// <summary>
		/// Fills user-gateway request objects in place through the ref parameter. An unknown type
		/// nulls the caller's message and returns false; every handled type breaks out to return
		/// true.
		/// </summary>
		private static bool ProcessUserGatewayMessage(ReqGateway request, ref TBase thriftMessage)
		{
		  	switch(request.MessageType)
		  	{
				case ReqMessageType.ReqVersion:
			  	{
			  		ReqVersion message = request as ReqVersion;
			  		bridetia.klp.protocol.client_to_user_gateway.ReqVersion realMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ReqVersion;
			  		// The library and KLP protocol versions come from constants, not from the
			  		// request; only the contents client and protocol versions are taken from the
			  		// message.
			  		realMessage.Request_key = (int)message.Key;
			  		realMessage.Ssn = (int)message.SSN;
			  		realMessage.Klp_client = KLPAttributes.LibraryVersion;
			  		realMessage.Klp_protocol = bridetia.klp.protocol.Constants.klp_protocol_version;
			  		realMessage.Contents_client = message.ContentsClientVersion;
			  		realMessage.Contents_protocol = message.ContentsProtocolVersion;
					break;
			  	}
				case ReqMessageType.ReqLogin:
			  	{
			  		ReqLogin message = request as ReqLogin;
			  		bridetia.klp.protocol.client_to_user_gateway.ReqLogin realMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ReqLogin;
			  		realMessage.Request_key = (int)message.Key;
			  		realMessage.Ssn = (int)message.SSN;
			  		// Membership type is sent as an int and member info as raw bytes.
			  		realMessage.Membership_type = (int)message.MembershipType;
			  		realMessage.Member_info = (byte[])message.MemberInfo;
					break;
			  	}
				case ReqMessageType.ReqLogout:
			  	{
			  		ReqLogout message = request as ReqLogout;
			  		bridetia.klp.protocol.client_to_user_gateway.ReqLogout realMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ReqLogout;
			  		realMessage.Request_key = (int)message.Key;
					break;
			  	}
				case ReqMessageType.ReqCreateAndJoinRoom:
			  	{
			  		ReqCreateAndJoinRoom message = request as ReqCreateAndJoinRoom;
			  		bridetia.klp.protocol.client_to_user_gateway.ReqCreateAndJoinRoom realMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ReqCreateAndJoinRoom;
			  		// Create-and-join is addressed by category, with user info and room option
			  		// sent as raw bytes.
			  		realMessage.Request_key = (int)message.Key;
			  		realMessage.Category_id = (int)message.CategoryID;
			  		realMessage.User_info = (byte[])message.UserInfo;
			  		realMessage.Room_option = (byte[])message.RoomOption;
					break;
			  	}
				case ReqMessageType.ReqJoinRoom:
			  	{
			  		ReqJoinRoom message = request as ReqJoinRoom;
			  		bridetia.klp.protocol.client_to_user_gateway.ReqJoinRoom realMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ReqJoinRoom;
			  		realMessage.Request_key = (int)message.Key;
			  		// Join by id uses the long RoomID instead of a category.
			  		realMessage.Room_id = (long)message.RoomID;
			  		realMessage.User_info = (byte[])message.UserInfo;
					break;
			  	}
				case ReqMessageType.ReqRandomJoinRoom:
			  	{
			  		ReqRandomJoinRoom message = request as ReqRandomJoinRoom;
			  		bridetia.klp.protocol.client_to_user_gateway.ReqRandomJoinRoom realMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ReqRandomJoinRoom;
			  		realMessage.Request_key = (int)message.Key;
			  		realMessage.Category_id = (int)message.CategoryID;
			  		realMessage.User_info = (byte[])message.UserInfo;
			  		// Random join adds the search condition, the room option bytes and the
			  		// auto-create flag to the usual key, category and user info.
			  		realMessage.Search_condition = message.SearchCondition;
			  		realMessage.Room_option = (byte[])message.RoomOption;
			  		realMessage.Auto_create = message.AutoCreate;
					break;
			  	}
				case ReqMessageType.ReqLeaveRoom:
			  	{
			  		ReqLeaveRoom message = request as ReqLeaveRoom;
			  		bridetia.klp.protocol.client_to_user_gateway.ReqLeaveRoom realMessage = thriftMessage as bridetia.klp.protocol.client_to_user_gateway.ReqLeaveRoom;
			  		realMessage.Request_key = (int)message.Key;
					break;
			  	}
				default: 
					thriftMessage = null;
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// Fills the only supported contents-to-contents message, ForwardToObject; any other type
		/// nulls the message and returns false.
		/// </summary>
		private static bool ProcessContentsToContentsMessage(ReqContents request, ref TBase thriftMessage)
		{
		  	switch(request.MessageType)
		  	{
				case ReqMessageType.ForwardToObject:
			  	{
			  		ForwardToObject message = request as ForwardToObject;
			  		bridetia.klp.protocol.contents_to_contents.ForwardToObject realMessage = thriftMessage as bridetia.klp.protocol.contents_to_contents.ForwardToObject;
			  		// Ssn and the source serial are fixed to -1, with ObjectType.User as the
			  		// source type, instead of being read from the request. Only the destination
			  		// and payload come from the message.
			  		realMessage.Ssn = -1;
			  		realMessage.Source = KLPDataConverter.Convert(new ObjectId(ObjectType.User, -1L));
			  		// The destination is translated by KLPDataConverter into the protocol
			  		// ObjectId.
			  		realMessage.Destination = KLPDataConverter.Convert(message.Destination);
			  		realMessage.Message = (byte[])message.Message;
					break;
			  	}
				default: 
					thriftMessage = null;
					return false;
			}
			return true;
		}

		/// <summary>
		/// Lobby overload: each case copies the request key plus its own fields, and an unknown
		/// type nulls the caller's message.
		/// </summary>
		private static bool ProcessBackendServerMessage(ReqLobby request, ref TBase thriftMessage)
		{
		  	switch(request.MessageType)
		  	{
				case ReqMessageType.ReqCategoryList:
			  	{
			  		ReqCategoryList message = request as ReqCategoryList;
			  		bridetia.klp.protocol.client_to_lobby.ReqCategoryList realMessage = thriftMessage as bridetia.klp.protocol.client_to_lobby.ReqCategoryList;
			  		realMessage.Request_key = (int)message.Key;
					break;
			  	}
				case ReqMessageType.ReqSearchRoom:
			  	{
			  		ReqSearchRoom message = request as ReqSearchRoom;
			  		bridetia.klp.protocol.client_to_lobby.ReqSearchRoom realMessage = thriftMessage as bridetia.klp.protocol.client_to_lobby.ReqSearchRoom;
			  		realMessage.Request_key = (int)message.Key;
			  		// Search sends the room cap and the search condition unchanged, and the
			  		// category as an int.
			  		realMessage.Max_room_count = message.MaxRoomCount;
			  		realMessage.Category_id = (int)message.CategoryID;
			  		realMessage.Search_condition = message.SearchCondition;
					break;
			  	}
				case ReqMessageType.ReqRoomInfoList:
			  	{
			  		ReqRoomInfoList message = request as ReqRoomInfoList;
			  		bridetia.klp.protocol.client_to_lobby.ReqRoomInfoList realMessage = thriftMessage as bridetia.klp.protocol.client_to_lobby.ReqRoomInfoList;
			  		realMessage.Request_key = (int)message.Key;
			  		// The room id collection is assigned as is, with no per-element conversion.
			  		realMessage.Room_ids = message.RoomIDs;
					break;
			  	}
				case ReqMessageType.ForwardToLobbyContents:
			  	{
			  		ForwardToLobbyContents message = request as ForwardToLobbyContents;
			  		bridetia.klp.protocol.client_to_lobby.ForwardToLobbyContents realMessage = thriftMessage as bridetia.klp.protocol.client_to_lobby.ForwardToLobbyContents;
			  		realMessage.Request_key = (int)message.Key;
			  		// Lobby contents forwarding keeps the request key, unlike the room variant
			  		// below.
			  		realMessage.Contents_message = (byte[])message.ContentsMessage;
					break;
			  	}
				default: 
					thriftMessage = null;
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// Room overload handles only ForwardToRoomContents, which carries no request key, just the
		/// contents bytes.
		/// </summary>
		private static bool ProcessBackendServerMessage(ReqRoom request, ref TBase thriftMessage)
		{
		  	switch(request.MessageType)
		  	{
				case ReqMessageType.ForwardToRoomContents:
			  	{
			  		ForwardToRoomContents message = request as ForwardToRoomContents;
			  		bridetia.klp.protocol.client_to_room.ForwardToRoomContents realMessage = thriftMessage as bridetia.klp.protocol.client_to_room.ForwardToRoomContents;
			  		realMessage.Contents_message = (byte[])message.ContentsMessage;
					break;
			  	}
				default: 
					thriftMessage = null;
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// Web gateway overload handles a single business-contents request addressed by URL.
		/// </summary>
		private static bool ProcessBackendServerMessage(ReqWebGateway request, ref TBase thriftMessage)
		{
		  	switch(request.MessageType)
		  	{
				case ReqMessageType.ReqBribevelBusinessContents:
			  	{
			  		ReqBribevelBusinessContents message = request as ReqBribevelBusinessContents;
			  		bridetia.klp.protocol.client_to_web_gateway.ReqBribevelBusinessContents realMessage = thriftMessage as bridetia.klp.protocol.client_to_web_gateway.ReqBribevelBusinessContents;
			  		realMessage.Request_key = (int)message.Key;
			  		realMessage.Url = message.URL;
			  		realMessage.Business_contents_message = (byte[])message.BusineesContentsMessage;
			  		// The Compress flag comes from GZipUtil.IsSupported on this side rather than
			  		// from the request.
			  		realMessage.Compress = GZipUtil.IsSupported();
					break;
			  	}
				default: 
					thriftMessage = null;
					return false;
			}
			return true;
		}

		/// <summary>
		/// Friends overload: the list-carrying requests convert each GSN to a long in a fresh list.
		/// A null Gsns returns false before the key is written, leaving the created object in the
		/// caller's message.
		/// </summary>
		private static bool ProcessBackendServerMessage(ReqFriends request, ref TBase thriftMessage)
		{
		  	switch(request.MessageType)
		  	{
				case ReqMessageType.ReqUserLocations:
			  	{
			  		ReqUserLocations message = request as ReqUserLocations;
			  		bridetia.klp.protocol.client_to_friends.ReqUserLocations realMessage = thriftMessage as bridetia.klp.protocol.client_to_friends.ReqUserLocations;
			  		if(message.Gsns == null)
						return false;
			  		realMessage.Request_key = (int)message.Key;
					realMessage.Gsns = new System.Collections.Generic.List<long>();
					// For example, Gsns holding GSN 5 and 9 yields Gsns [5L, 9L] in the same
					// order; an empty source gives an empty list and still returns true.
					foreach(GSN gsn in message.Gsns)
					{
					   realMessage.Gsns.Add((long)gsn);	
					}
					break;
			  	}
				case ReqMessageType.ReqFriendLocations:
			  	{
			  		ReqFriendLocations message = request as ReqFriendLocations;
			  		bridetia.klp.protocol.client_to_friends.ReqFriendLocations realMessage = thriftMessage as bridetia.klp.protocol.client_to_friends.ReqFriendLocations;
			  		// Friend locations needs only the request key, so it has no null check.
			  		realMessage.Request_key = (int)message.Key;
			  		break;
			  	}
				case ReqMessageType.ReqUpdateFriends:
			  	{
			  		ReqUpdateFriends message = request as ReqUpdateFriends;
			  		bridetia.klp.protocol.client_to_friends.ReqUpdateFriends realMessage = thriftMessage as bridetia.klp.protocol.client_to_friends.ReqUpdateFriends;
			  		if(message.Gsns == null)
						return false;
			  		realMessage.Request_key = (int)message.Key;
					realMessage.Gsns = new System.Collections.Generic.List<long>();
					foreach(GSN gsn in message.Gsns)
					{
					   realMessage.Gsns.Add((long)gsn);	
					}
					break;
			  	}
				case ReqMessageType.ReqAddFriends:
			  	{
			  		ReqAddFriends message = request as ReqAddFriends;
			  		bridetia.klp.protocol.client_to_friends.ReqAddFriends realMessage = thriftMessage as bridetia.klp.protocol.client_to_friends.ReqAddFriends;
			  		if(message.Gsns == null)
						return false;
			  		realMessage.Request_key = (int)message.Key;
					realMessage.Gsns = new System.Collections.Generic.List<long>();
					foreach(GSN gsn in message.Gsns)
					{
					   realMessage.Gsns.Add((long)gsn);	
					}
					break;
			  	}
				case ReqMessageType.ReqRemoveFriends:
			  	{
			  		ReqRemoveFriends message = request as ReqRemoveFriends;
			  		bridetia.klp.protocol.client_to_friends.ReqRemoveFriends realMessage = thriftMessage as bridetia.klp.protocol.client_to_friends.ReqRemoveFriends;
			  		if(message.Gsns == null)
						return false;
			  		realMessage.Request_key = (int)message.Key;
					realMessage.Gsns = new System.Collections.Generic.List<long>();
					foreach(GSN gsn in message.Gsns)
					{
					   realMessage.Gsns.Add((long)gsn);	
					}
				  	break;
			  	}
				// Unlisted friends types null the caller's message, like the other Process
				// defaults.
				default: 
					thriftMessage = null;
				  	return false;
			}
			return true;
		}
	}
}
