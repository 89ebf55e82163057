/*
 * Turns a category and a type, both given as short values, into a new, empty instance of the
 * matching generated Thrift message class. RequestThriftMessage covers the client-to-server
 * categories and AnswerThriftMessage the server-to-client ones. Each converts the category with
 * EnumConverter.GetEnum and switches to one private helper per category, which converts the type
 * and switches again to pick the class. Any category or type without a case yields null.
 * Contents-to-contents is handled in both directions.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    /// <summary>
    /// Holds no state. Every successful call builds a fresh object, so results are never shared
    /// between callers and each can be filled independently.
    /// </summary>
    public static class ThriftFactory
    {

        /// <summary>
        /// Builds the empty Thrift object for a client-to-server category, so a caller can read or
        /// write its fields through the TBase interface. Example: category (short)kClientToLobby
        /// with type (short)kReqSearchRoom reaches ToLobbyThrift and returns a new
        /// client_to_lobby.ReqSearchRoom.
        /// </summary>
        public static Thrift.Protocol.TBase RequestThriftMessage(short category, short type)
        {

            // Only the category is converted here. The type is converted inside the chosen case,
            // because the same short type value belongs to a different enum in each category's
            // namespace.
            switch (EnumConverter.GetEnum<bridetia.klp.protocol.MessageCategory>(category))
            {
                case bridetia.klp.protocol.MessageCategory.kClientToUserGateway:
                    var userGatewayCategory = EnumConverter.GetEnum<bridetia.klp.protocol.client_to_user_gateway.MessageType>(type);
                    return ToUserGatewayThrift(userGatewayCategory);
                case bridetia.klp.protocol.MessageCategory.kClientToLobby:
                    bridetia.klp.protocol.client_to_lobby.MessageType lobbyCategory = EnumConverter.GetEnum<bridetia.klp.protocol.client_to_lobby.MessageType>(type);
                    return ToLobbyThrift(lobbyCategory);
                case bridetia.klp.protocol.MessageCategory.kClientToRoom:
                    bridetia.klp.protocol.client_to_room.MessageType roomCategory = EnumConverter.GetEnum<bridetia.klp.protocol.client_to_room.MessageType>(type);
                    return ToRoomThrift(roomCategory);
                case bridetia.klp.protocol.MessageCategory.kClientToWebGateway:
                    bridetia.klp.protocol.client_to_web_gateway.MessageType webGatewayCategory = EnumConverter.GetEnum<bridetia.klp.protocol.client_to_web_gateway.MessageType>(type);
                    return ToWebGatewayThrift(webGatewayCategory);
                // Contents-to-contents is the one category accepted by both this method and
                // AnswerThriftMessage, and both produce the same ForwardToObject class.
                case bridetia.klp.protocol.MessageCategory.kContentsToContents:
                    bridetia.klp.protocol.contents_to_contents.MessageType contentstocontemtsCategory = EnumConverter.GetEnum<bridetia.klp.protocol.contents_to_contents.MessageType>(type);
                    return ToContentsToContentsThrift(contentstocontemtsCategory);
                case bridetia.klp.protocol.MessageCategory.kClientToFriends:
                    bridetia.klp.protocol.client_to_friends.MessageType friendsCategory = EnumConverter.GetEnum<bridetia.klp.protocol.client_to_friends.MessageType>(type);
                    return ToFriendsThrift(friendsCategory);
                // Any category not listed, including every server-to-client category such as
                // kLobbyToClient, falls through to the null return.
                default:
                    break;
            }

            // This null looks the same as a null returned by a helper for an unknown type, so
            // callers get one result for both cases.
            return null;
        }

        /// <summary>
        /// Counterpart of RequestThriftMessage for the server-to-client categories; each case
        /// converts the type into that category's own enum and hands it to a From* helper. Example:
        /// category (short)kRoomToClient with type (short)kForwardFromRoomContents returns a new
        /// room_to_client.ForwardFromRoomContents.
        /// </summary>
        public static Thrift.Protocol.TBase AnswerThriftMessage(short category, short type)
        {
            // There is no default label, but an unmatched category still leaves the switch and
            // reaches the same null return as on the request side.
            switch (EnumConverter.GetEnum<bridetia.klp.protocol.MessageCategory>(category))
            {
                case bridetia.klp.protocol.MessageCategory.kUserGatewayToClient:
                    var userGatewayCategory = EnumConverter.GetEnum<bridetia.klp.protocol.user_gateway_to_client.MessageType>(type);
                    return FromUserGatewayThrift(userGatewayCategory);
                case bridetia.klp.protocol.MessageCategory.kLobbyToClient:
                    bridetia.klp.protocol.lobby_to_client.MessageType lobbyCategory = EnumConverter.GetEnum<bridetia.klp.protocol.lobby_to_client.MessageType>(type);
                    return FromLobbyThrift(lobbyCategory);
                case bridetia.klp.protocol.MessageCategory.kRoomToClient:
                    bridetia.klp.protocol.room_to_client.MessageType roomCategory = EnumConverter.GetEnum<bridetia.klp.protocol.room_to_client.MessageType>(type);
                    return FromRoomThrift(roomCategory);
                case bridetia.klp.protocol.MessageCategory.kWebGatewayToClient:
                    bridetia.klp.protocol.web_gateway_to_client.MessageType webGatewayCategory = EnumConverter.GetEnum<bridetia.klp.protocol.web_gateway_to_client.MessageType>(type);
                    return FromWebGatewayThrift(webGatewayCategory);
                case bridetia.klp.protocol.MessageCategory.kContentsToContents:
                    bridetia.klp.protocol.contents_to_contents.MessageType contentstocontemtsCategory = EnumConverter.GetEnum<bridetia.klp.protocol.contents_to_contents.MessageType>(type);
                    return FromContentsToContentsThrift(contentstocontemtsCategory);
                // Pairs with kClientToFriends on the request side; the five cases in each helper
                // match Req* to Ans* by name.
                case bridetia.klp.protocol.MessageCategory.kFriendsToClient:
                    bridetia.klp.protocol.friends_to_client.MessageType friendsCategory = EnumConverter.GetEnum<bridetia.klp.protocol.friends_to_client.MessageType>(type);
                    return FromFriendsThrift(friendsCategory);
            }

            // Reached for client-to-server categories such as kClientToUserGateway, which this
            // method does not accept.
            return null;
        }


        #region Request

        
        private static Thrift.Protocol.TBase ToUserGatewayThrift(bridetia.klp.protocol.client_to_user_gateway.MessageType type)
        {
            switch (type)
            {
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kReqVersion:
                    return new bridetia.klp.protocol.client_to_user_gateway.ReqVersion();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kReqLogin:
                    return new bridetia.klp.protocol.client_to_user_gateway.ReqLogin();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kReqLogout:
                    return new bridetia.klp.protocol.client_to_user_gateway.ReqLogout();
                // ForwardMessage exists in both gateway directions, as separate classes in
                // client_to_user_gateway and user_gateway_to_client.
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kForwardMessage:
                    return new bridetia.klp.protocol.client_to_user_gateway.ForwardMessage();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kPong:
                    return new bridetia.klp.protocol.client_to_user_gateway.Pong();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kPing:
                    return new bridetia.klp.protocol.client_to_user_gateway.Ping();
                // FromUserGatewayThrift has no case for NtfPause or NtfResume, so these exist only
                // in this direction.
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kNtfPause:
                    return new bridetia.klp.protocol.client_to_user_gateway.NtfPause();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kNtfResume:
                    return new bridetia.klp.protocol.client_to_user_gateway.NtfResume();
                // These four room requests use the user gateway category rather than
                // kClientToRoom; the ReqGateway subclasses with the same names correspond to them.
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kReqCreateAndJoinRoom:
                    return new bridetia.klp.protocol.client_to_user_gateway.ReqCreateAndJoinRoom();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kReqJoinRoom:
                    return new bridetia.klp.protocol.client_to_user_gateway.ReqJoinRoom();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kReqRandomJoinRoom:
                    return new bridetia.klp.protocol.client_to_user_gateway.ReqRandomJoinRoom();
                case bridetia.klp.protocol.client_to_user_gateway.MessageType.kReqLeaveRoom:
                    return new bridetia.klp.protocol.client_to_user_gateway.ReqLeaveRoom();
            }

            return null;
        }

        /// <summary>
        /// Handles four lobby request types whose names match the ReqLobby subclasses.
        /// FromLobbyThrift has four matching cases, with ForwardToLobbyContents mirrored by
        /// ForwardFromLobbyContents.
        /// </summary>
        private static Thrift.Protocol.TBase ToLobbyThrift(bridetia.klp.protocol.client_to_lobby.MessageType type)
        {
            switch (type)
            {
                case bridetia.klp.protocol.client_to_lobby.MessageType.kReqCategoryList:
                    return new bridetia.klp.protocol.client_to_lobby.ReqCategoryList();
                case bridetia.klp.protocol.client_to_lobby.MessageType.kReqSearchRoom:
                    return new bridetia.klp.protocol.client_to_lobby.ReqSearchRoom();
                case bridetia.klp.protocol.client_to_lobby.MessageType.kReqRoomInfoList:
                    return new bridetia.klp.protocol.client_to_lobby.ReqRoomInfoList();
                case bridetia.klp.protocol.client_to_lobby.MessageType.kForwardToLobbyContents:
                    return new bridetia.klp.protocol.client_to_lobby.ForwardToLobbyContents();
            }

            return null;
        }

        /// <summary>
        /// Only kForwardToRoomContents is handled; any other client_to_room type returns null.
        /// </summary>
        private static Thrift.Protocol.TBase ToRoomThrift(bridetia.klp.protocol.client_to_room.MessageType type)
        {
            switch (type)
            {
                case bridetia.klp.protocol.client_to_room.MessageType.kForwardToRoomContents:
                    return new bridetia.klp.protocol.client_to_room.ForwardToRoomContents();
            }

            return null;
        }

        /// <summary>
        /// Only kReqBribevelBusinessContents is handled; on the answer side, FromWebGatewayThrift
        /// has both an Ans and an Ntf class for it.
        /// </summary>
        private static Thrift.Protocol.TBase ToWebGatewayThrift(bridetia.klp.protocol.client_to_web_gateway.MessageType type)
        {
            switch (type)
            {
                case bridetia.klp.protocol.client_to_web_gateway.MessageType.kReqBribevelBusinessContents:
                    return new bridetia.klp.protocol.client_to_web_gateway.ReqBribevelBusinessContents();
            }

            return null;
        }

        /// <summary>
        /// Both directions share the contents-to-contents enum, so this helper and
        /// FromContentsToContentsThrift have the same single case and return the same class.
        /// </summary>
        private static Thrift.Protocol.TBase ToContentsToContentsThrift(bridetia.klp.protocol.contents_to_contents.MessageType type)
        {
            switch (type)
            {
                case bridetia.klp.protocol.contents_to_contents.MessageType.kForwardToObject:
                    return new bridetia.klp.protocol.contents_to_contents.ForwardToObject();
            }

            return null;
        }

        /// <summary>
        /// Handles five friends request types; like the other helpers, it returns null for any type
        /// without a case.
        /// </summary>
        private static Thrift.Protocol.TBase ToFriendsThrift(bridetia.klp.protocol.client_to_friends.MessageType type)
        {
            switch (type)
            {
                case bridetia.klp.protocol.client_to_friends.MessageType.kReqUserLocations:
                    return new bridetia.klp.protocol.client_to_friends.ReqUserLocations();
                case bridetia.klp.protocol.client_to_friends.MessageType.kReqFriendLocations:
                    return new bridetia.klp.protocol.client_to_friends.ReqFriendLocations();
                case bridetia.klp.protocol.client_to_friends.MessageType.kReqUpdateFriends:
                    return new bridetia.klp.protocol.client_to_friends.ReqUpdateFriends();
                case bridetia.klp.protocol.client_to_friends.MessageType.kReqAddFriends:
                    return new bridetia.klp.protocol.client_to_friends.ReqAddFriends();
                case bridetia.klp.protocol.client_to_friends.MessageType.kReqRemoveFriends:
                    return new bridetia.klp.protocol.client_to_friends.ReqRemoveFriends();
            }

            return null;
        }

        #endregion


        #region Answer

        /// <summary>
        /// Handles sixteen user-gateway-to-client types: Ans* answers, Ntf* notifications,
        /// ForwardMessage, ErrorForwardMessage and the Ping/Pong pair. Any other value returns
        /// null.
        /// </summary>
        private static Thrift.Protocol.TBase FromUserGatewayThrift(bridetia.klp.protocol.user_gateway_to_client.MessageType type)
        {
            switch(type)
            {
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsVersion:
                    return new bridetia.klp.protocol.user_gateway_to_client.AnsVersion();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsLogin:
                    return new bridetia.klp.protocol.user_gateway_to_client.AnsLogin();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsLogout:
                    return new bridetia.klp.protocol.user_gateway_to_client.AnsLogout();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kErrorForwardMessage:
                    return new bridetia.klp.protocol.user_gateway_to_client.ErrorForwardMessage();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsCreateAndJoinRoom:
                    return new bridetia.klp.protocol.user_gateway_to_client.AnsCreateAndJoinRoom();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsJoinRoom:
                    return new bridetia.klp.protocol.user_gateway_to_client.AnsJoinRoom();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsRandomJoinRoom:
                    return new bridetia.klp.protocol.user_gateway_to_client.AnsRandomJoinRoom();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsLeaveRoom:
                    return new bridetia.klp.protocol.user_gateway_to_client.AnsLeaveRoom();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfLeaveRoom:
                    return new bridetia.klp.protocol.user_gateway_to_client.NtfLeaveRoom();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfLogout:
                    return new bridetia.klp.protocol.user_gateway_to_client.NtfLogout();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfLoginComplete:
                    return new bridetia.klp.protocol.user_gateway_to_client.NtfLoginComplete();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfNotice:
                    return new bridetia.klp.protocol.user_gateway_to_client.NtfNotice();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kForwardMessage:
                    return new bridetia.klp.protocol.user_gateway_to_client.ForwardMessage();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kPing:
                    return new bridetia.klp.protocol.user_gateway_to_client.Ping();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kPong:
                    return new bridetia.klp.protocol.user_gateway_to_client.Pong();
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfClientNetLibConfig:
                    return new bridetia.klp.protocol.user_gateway_to_client.NtfClientNetLibConfig();
            }

            return null;
        }

        /// <summary>
        /// Handles four lobby-to-client types that mirror ToLobbyThrift; any other value returns
        /// null.
        /// </summary>
        private static Thrift.Protocol.TBase FromLobbyThrift(bridetia.klp.protocol.lobby_to_client.MessageType type)
        {
            switch(type)
            {
                case bridetia.klp.protocol.lobby_to_client.MessageType.kAnsCategoryList:
                    return new bridetia.klp.protocol.lobby_to_client.AnsCategoryList();
                case bridetia.klp.protocol.lobby_to_client.MessageType.kAnsSearchRoom:
                    return new bridetia.klp.protocol.lobby_to_client.AnsSearchRoom();
                case bridetia.klp.protocol.lobby_to_client.MessageType.kAnsRoomInfoList:
                    return new bridetia.klp.protocol.lobby_to_client.AnsRoomInfoList();
                case bridetia.klp.protocol.lobby_to_client.MessageType.kForwardFromLobbyContents:
                    return new bridetia.klp.protocol.lobby_to_client.ForwardFromLobbyContents();
            }

            return null;

        }

        /// <summary>
        /// Only kForwardFromRoomContents, the counterpart of ForwardToRoomContents, is handled.
        /// </summary>
        private static Thrift.Protocol.TBase FromRoomThrift(bridetia.klp.protocol.room_to_client.MessageType type)
        {
            switch(type)
            {
                case bridetia.klp.protocol.room_to_client.MessageType.kForwardFromRoomContents:
                    return new bridetia.klp.protocol.room_to_client.ForwardFromRoomContents();
            }

            return null;
        }

        /// <summary>
        /// Handles two types, the Ans and Ntf forms of the business-contents message; any other
        /// value returns null.
        /// </summary>
        private static Thrift.Protocol.TBase FromWebGatewayThrift(bridetia.klp.protocol.web_gateway_to_client.MessageType type)
        {
            switch(type)
            {
                case bridetia.klp.protocol.web_gateway_to_client.MessageType.kAnsBribevelBusinessContents:
                    return new bridetia.klp.protocol.web_gateway_to_client.AnsBribevelBusinessContents();
                case bridetia.klp.protocol.web_gateway_to_client.MessageType.kNtfBribevelBusinessContents:
                    return new bridetia.klp.protocol.web_gateway_to_client.NtfBribevelBusinessContents();
            }
            
            return null;
        }

        /// <summary>
        /// Has the same single case as ToContentsToContentsThrift, so either entry point yields a
        /// new contents_to_contents.ForwardToObject for this category and type.
        /// </summary>
        private static Thrift.Protocol.TBase FromContentsToContentsThrift(bridetia.klp.protocol.contents_to_contents.MessageType type)
        {
            switch (type)
            {
                case bridetia.klp.protocol.contents_to_contents.MessageType.kForwardToObject:
                    return new bridetia.klp.protocol.contents_to_contents.ForwardToObject();
            }

            return null;
        }

        /// <summary>
        /// Handles five friends answers, one Ans* for each Req* in ToFriendsThrift; any other value
        /// returns null.
        /// </summary>
        private static Thrift.Protocol.TBase FromFriendsThrift(bridetia.klp.protocol.friends_to_client.MessageType type)
        {
            switch(type)
            {
                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsUserLocations:
                    return new bridetia.klp.protocol.friends_to_client.AnsUserLocations();
                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsFriendLocations:
                    return new bridetia.klp.protocol.friends_to_client.AnsFriendLocations();
                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsUpdateFriends:
                    return new bridetia.klp.protocol.friends_to_client.AnsUpdateFriends();
                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsAddFriends:
                    return new bridetia.klp.protocol.friends_to_client.AnsAddFriends();
                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsRemoveFriends:
                    return new bridetia.klp.protocol.friends_to_client.AnsRemoveFriends();
            }

            return null;
        }

        #endregion
    }
}
