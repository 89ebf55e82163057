/*
 * Turns a deserialized Thrift answer into the client-side KLP message object. ConvertToKLPMessage
 * maps the short category to the protocol's MessageCategory enum and passes the Thrift object and
 * the short type to one handler per server category. Each handler maps the type to that category's
 * own MessageType enum, casts the Thrift object to the matching generated class, and copies its
 * fields into a new KLP message. Results, enums and nested data go through ErrorConverter,
 * EnumConverter and KLPDataConverter. A category or type with no case yields null.
 * IsPrivateMessage then sorts converted messages: types implementing IPrivateMessage, and a login
 * answer whose result code is IncorrectServer, count as private.
 */
using Thrift.Protocol;

namespace ELTATEC
{
    /// <summary>
    /// Converter KLP message is received from a Thrift Message to the Client Message.
    /// </summary>
    public class AnswerMessageConverter
    {
        /// <summary>
        /// Holds no state; every other member is static and is called without an instance.
        /// </summary>
        public AnswerMessageConverter()
        {
        }

        /// <summary>
        /// Thrift messages are converted KLP messages from the Category.
        /// </summary>
        /// <param name="thrift">Thrift messages</param>
        /// <param name="category">Message Category</param>
        /// <param name="type">Message MessageType</param>
        /// <returns>The KLP message, or null if the message is not handled.</returns>
        public static IMessage ConvertToKLPMessage(TBase thrift, short category, short type)
        {
            // GetEnum uses Enum.ToObject, which does not check that the number names a member, so
            // an unknown category becomes an unnamed enum value that matches no case below and
            // ends at the null return.
            bridetia.klp.protocol.MessageCategory messageCategory = EnumConverter.GetEnum<bridetia.klp.protocol.MessageCategory>(category);

            // Only categories flowing toward the client, plus contents-to-contents, have handlers
            // here; outgoing categories such as kClientToLobby fall through to null.
            switch (messageCategory)
            {
                case bridetia.klp.protocol.MessageCategory.kUserGatewayToClient:
                    // Precondition for every handler: thrift must be an instance of the generated
                    // class that the type names, because each case casts with as and then reads
                    // fields at once, so a mismatched object gives null and the first field read
                    // throws NullReferenceException.
                    return ProcessUserGatewayMessage(thrift, type);

                case bridetia.klp.protocol.MessageCategory.kLobbyToClient:
                    return ProcessLobbyMessage(thrift, type);

                case bridetia.klp.protocol.MessageCategory.kRoomToClient:
                    return ProcessRoomMessage(thrift, type);

                case bridetia.klp.protocol.MessageCategory.kWebGatewayToClient:
                    return ProcessWebGatewayMessage(thrift, type);

                case bridetia.klp.protocol.MessageCategory.kContentsToContents:
                    return ProcessContentsToContentsMessage(thrift, type);

                case bridetia.klp.protocol.MessageCategory.kFriendsToClient:
                    return ProcessFriendsMessage(thrift, type);
            }

            // Reached only when the category matched no case; each listed case returns its
            // handler's result directly, and that result may itself be null.
            return null;
        }

        /// <summary>
        /// It is confirmed that the message is a private message.
        /// </summary>
        /// <param name="message">KLP message</param>
        /// <returns>Confirm the result of the private message.</returns>
        public static bool IsPrivateMessage(IMessage message)
        {
            // GetType is called on message, so message must not be null.
            System.Type theMessageType = message.GetType();
            // IsAssignableFrom accepts any class implementing IPrivateMessage, directly or through
            // a base class, such as Ping, Pong, ForwardMessage, NtfPause and NtfResume.
            bool isPrivateMessage = typeof(IPrivateMessage).IsAssignableFrom(theMessageType);

            // Adds a second route to true that depends only on the concrete type and result code,
            // whatever interfaces AnsLogin itself implements.
            bool incorrectAnswerServer = CheckIncorrectServerAnswer(message);

            if (isPrivateMessage || incorrectAnswerServer)
                return true;

            return false;
        }

        #region User Gateway
        /// <summary>
        /// Handles user-gateway answers and notices: version check, login and logout, room create,
        /// join and leave, notices, ping and pong, forwarded contents and the client
        /// network-library configuration.
        /// </summary>
        private static IMessage ProcessUserGatewayMessage(TBase thrift, short type)
        {
            bridetia.klp.protocol.user_gateway_to_client.MessageType theMessageType;

            // The short type is read in this category's own MessageType enum; the same number can
            // name a different message in another category, which is why the category is
            // dispatched first.
            theMessageType = EnumConverter.GetEnum<bridetia.klp.protocol.user_gateway_to_client.MessageType>(type);

            switch (theMessageType)
            {
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsVersion:
                    var messageAnsVersion = thrift as bridetia.klp.protocol.user_gateway_to_client.AnsVersion;

                    AnsVersion ansVersion = new AnsVersion();

                    // Answer cases copy Request_key into Key unchanged; below, ErrorForwardMessage
                    // and the Ntf cases set no Key.
                    ansVersion.Key = messageAnsVersion.Request_key;
                    // ErrorConverter maps the Thrift code to the KLP ErrorCode by member name and
                    // falls back to ErrorCode.Internal when no KLP member has that name; every
                    // Result in this file goes through it.
                    ansVersion.Result = ErrorConverter.Convert(messageAnsVersion.Result);
                    // The version fields are copied unchanged; this method makes no compatibility
                    // decision.
                    ansVersion.SSN = messageAnsVersion.Ssn;
                    ansVersion.KLPServerVersion = messageAnsVersion.Klp_server;
                    ansVersion.KLPProtocolVersion = messageAnsVersion.Klp_protocol;
                    ansVersion.ContentsServerVersion = messageAnsVersion.Contents_server;
                    ansVersion.ContentsProtocolVersion = messageAnsVersion.Contents_protocol;

                    return ansVersion;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsLogin:
                    var messageAnsLogin = thrift as bridetia.klp.protocol.user_gateway_to_client.AnsLogin;

                    AnsLogin ansLogin = new AnsLogin();

                    ansLogin.Key = messageAnsLogin.Request_key;
                    // This Result is what CheckIncorrectServerAnswer later reads: a code of
                    // IncorrectServer makes IsPrivateMessage treat the whole AnsLogin as private.
                    ansLogin.Result = ErrorConverter.Convert(messageAnsLogin.Result);
                    ansLogin.ip = messageAnsLogin.Ip;
                    ansLogin.port = messageAnsLogin.Port;
                    ansLogin.GSN = messageAnsLogin.Gsn;
                    // Contents_result is copied raw, not through ErrorConverter, unlike Result
                    // above.
                    ansLogin.ContentResult = messageAnsLogin.Contents_result;

                    return ansLogin;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsLogout:
                    var messageAnsLogout = thrift as bridetia.klp.protocol.user_gateway_to_client.AnsLogout;

                    AnsLogout ansLogout = new AnsLogout();

                    ansLogout.Key = messageAnsLogout.Request_key;
                    ansLogout.Result = ErrorConverter.Convert(messageAnsLogout.Result);

                    return ansLogout;

                // No Key is set for this case; the enveloped message goes into ServerMessage and
                // Server_type into ServerType, next to the converted Result.
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kErrorForwardMessage:
                    var messageErrorForwardMessage = thrift as bridetia.klp.protocol.user_gateway_to_client.ErrorForwardMessage;

                    ErrorForwardMessage errorForwardMessage = new ErrorForwardMessage();

                    errorForwardMessage.Result = ErrorConverter.Convert(messageErrorForwardMessage.Result);
                    errorForwardMessage.ServerMessage = messageErrorForwardMessage.Enveloped_message;
                    errorForwardMessage.ServerType = messageErrorForwardMessage.Server_type;
                    return errorForwardMessage;

                // The three room-join answers (create-and-join, join, random join) are filled
                // identically: key, category id, converted Result, room id, and a raw
                // Contents_error_code that does not pass through ErrorConverter.
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsCreateAndJoinRoom:
                    var messageAnsCreateAndJoinRoom = thrift as bridetia.klp.protocol.user_gateway_to_client.AnsCreateAndJoinRoom;

                    AnsCreateAndJoinRoom ansCreateAndJoinRoom = new AnsCreateAndJoinRoom();

                    ansCreateAndJoinRoom.Key = messageAnsCreateAndJoinRoom.Request_key;
                    ansCreateAndJoinRoom.CategoryID = messageAnsCreateAndJoinRoom.Category_id;
                    ansCreateAndJoinRoom.Result = ErrorConverter.Convert(messageAnsCreateAndJoinRoom.Result);
                    ansCreateAndJoinRoom.RoomID = messageAnsCreateAndJoinRoom.Room_id;
                    ansCreateAndJoinRoom.ContentsErrorCode = messageAnsCreateAndJoinRoom.Contents_error_code;
                    return ansCreateAndJoinRoom;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsJoinRoom:
                    var messageAnsJoinRoom = thrift as bridetia.klp.protocol.user_gateway_to_client.AnsJoinRoom;

                    AnsJoinRoom ansJoinRoom = new AnsJoinRoom();

                    ansJoinRoom.Key = messageAnsJoinRoom.Request_key;
                    ansJoinRoom.CategoryID = messageAnsJoinRoom.Category_id;
                    ansJoinRoom.Result = ErrorConverter.Convert(messageAnsJoinRoom.Result);
					ansJoinRoom.RoomID = messageAnsJoinRoom.Room_id;
                    ansJoinRoom.ContentsErrorCode = messageAnsJoinRoom.Contents_error_code;
                    return ansJoinRoom;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsRandomJoinRoom:
                    var messageAnsRandomJoinRoom = thrift as bridetia.klp.protocol.user_gateway_to_client.AnsRandomJoinRoom;

                    AnsRandomJoinRoom ansRandomJoinRoom = new AnsRandomJoinRoom();

                    ansRandomJoinRoom.Key = messageAnsRandomJoinRoom.Request_key;
                    ansRandomJoinRoom.CategoryID = messageAnsRandomJoinRoom.Category_id;
                    ansRandomJoinRoom.Result = ErrorConverter.Convert(messageAnsRandomJoinRoom.Result);
                    ansRandomJoinRoom.RoomID = messageAnsRandomJoinRoom.Room_id;
                    ansRandomJoinRoom.ContentsErrorCode = messageAnsRandomJoinRoom.Contents_error_code;
                    return ansRandomJoinRoom;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kAnsLeaveRoom:
                    var messageAnsLeaveRoom = thrift as bridetia.klp.protocol.user_gateway_to_client.AnsLeaveRoom;

                    AnsLeaveRoom ansLeaveRoom = new AnsLeaveRoom();

                    ansLeaveRoom.Key = messageAnsLeaveRoom.Request_key;
                    ansLeaveRoom.Result = ErrorConverter.Convert(messageAnsLeaveRoom.Result);
                    return ansLeaveRoom;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfLeaveRoom:
                    var messageNtfLeaveRoom = thrift as bridetia.klp.protocol.user_gateway_to_client.NtfLeaveRoom;

                    NtfLeaveRoom ntfLeaveRoom = new NtfLeaveRoom();
                    // Reason is mapped to RemoveUserReason through EnumConverter.GetEnum; which
                    // overload runs, by number or by member name, depends on the declared type of
                    // the Reason field.
                    ntfLeaveRoom.Reason = EnumConverter.GetEnum<RemoveUserReason>(messageNtfLeaveRoom.Reason);
                    return ntfLeaveRoom;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfLogout:
                    var messageNtfLogout = thrift as bridetia.klp.protocol.user_gateway_to_client.NtfLogout;

                    NtfLogout ntfLogout = new NtfLogout();
                    // Same Reason mapping as NtfLeaveRoom above.
                    ntfLogout.Reason = EnumConverter.GetEnum<RemoveUserReason>(messageNtfLogout.Reason);
                    return ntfLogout;

                // User_location becomes a KLP UserLocation through KLPDataConverter, the same
                // converter the friends handlers apply to each map entry; Is_attached and
                // Session_info are copied as is.
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfLoginComplete:
                    var messageNtfLoginComplete = thrift as bridetia.klp.protocol.user_gateway_to_client.NtfLoginComplete;

                    NtfLoginComplete ntfLoginComplete = new NtfLoginComplete();
                    ntfLoginComplete.IsAttached = messageNtfLoginComplete.Is_attached;
                    ntfLoginComplete.UserLocation = KLPDataConverter.Convert(messageNtfLoginComplete.User_location);
                    ntfLoginComplete.SessionInfo = messageNtfLoginComplete.Session_info;
                    return ntfLoginComplete;

                // The notice text is copied as is with no key or result.
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfNotice:
                    var messageNtfNotice = thrift as bridetia.klp.protocol.user_gateway_to_client.NtfNotice;

                    NtfNotice ntfNotice = new NtfNotice();
                    ntfNotice.NoticeMessage = messageNtfNotice.Notice_message;
                    return ntfNotice;

                // Ping and Pong are built the same way; both classes set Category to
                // ClientToUserGateway in their constructors and nothing here overrides it, so
                // these server-sent messages still report that category.
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kPing:
                    var messagePing = thrift as bridetia.klp.protocol.user_gateway_to_client.Ping;

                    Ping ping = new Ping();

                    ping.Key = messagePing.Request_key;
                    ping.TimeStamp = messagePing.Time_stamp;

                    return ping;

                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kPong:
                    var messagePong = thrift as bridetia.klp.protocol.user_gateway_to_client.Pong;

                    Pong pong = new Pong();

                    pong.Key = messagePong.Request_key;
                    pong.TimeStamp = messagePong.Time_stamp;


                    return pong;

                // Enveloped_message goes into ContentsMessage together with ServerType;
                // ForwardMessage implements IPrivateMessage, so IsPrivateMessage returns true for
                // it.
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kForwardMessage:
                    var messageForwardMessage = thrift as bridetia.klp.protocol.user_gateway_to_client.ForwardMessage;

                    ForwardMessage forwardMessage = new ForwardMessage();

                    forwardMessage.ContentsMessage = messageForwardMessage.Enveloped_message;
                    forwardMessage.ServerType = messageForwardMessage.Server_type;

                    return forwardMessage;

                // The client network-library configuration notice becomes a ClientLogLevel whose
                // logLevelString takes the Contents field unchanged; no parsing happens here.
                case bridetia.klp.protocol.user_gateway_to_client.MessageType.kNtfClientNetLibConfig:
                    var messageNtfClientConfig = thrift as bridetia.klp.protocol.user_gateway_to_client.NtfClientNetLibConfig;

                    ClientLogLevel clientLogLevel = new ClientLogLevel();
                    clientLogLevel.logLevelString = messageNtfClientConfig.Contents;

                    return clientLogLevel;

                // Any other type value, named or unnamed, returns null.
                default:
                    return null;
            }
        }
        #endregion

        #region Lobby
        /// <summary>
        /// Handles lobby answers: category list, room search, room info list, and contents messages
        /// forwarded from the lobby.
        /// </summary>
        private static IMessage ProcessLobbyMessage(TBase thrift, short type)
        {
            bridetia.klp.protocol.lobby_to_client.MessageType theMessageType;

            theMessageType = EnumConverter.GetEnum<bridetia.klp.protocol.lobby_to_client.MessageType>(type);

            switch (theMessageType)
            {
                case bridetia.klp.protocol.lobby_to_client.MessageType.kAnsCategoryList:
                    var messageAnsCategoryList = thrift as bridetia.klp.protocol.lobby_to_client.AnsCategoryList;

                    AnsCategoryList ansCategoryList = new AnsCategoryList();

                    ansCategoryList.Key = messageAnsCategoryList.Request_key;
                    ansCategoryList.Result = ErrorConverter.Convert(messageAnsCategoryList.Result);
                    // The whole Thrift collection is handed to a KLPDataConverter overload and its
                    // return value is stored; the room info lists below are handled the same way.
                    ansCategoryList.Categories = KLPDataConverter.Convert(messageAnsCategoryList.Categories);

                    return ansCategoryList;

                case bridetia.klp.protocol.lobby_to_client.MessageType.kAnsSearchRoom:
                    var messageAnsSearchRoom = thrift as bridetia.klp.protocol.lobby_to_client.AnsSearchRoom;

                    AnsSearchRoom ansSearchRoom = new AnsSearchRoom();

                    ansSearchRoom.Key = messageAnsSearchRoom.Request_key;
                    ansSearchRoom.Result = ErrorConverter.Convert(messageAnsSearchRoom.Result);
                    ansSearchRoom.RoomInfos = KLPDataConverter.Convert(messageAnsSearchRoom.Room_infos);

                    return ansSearchRoom;

                case bridetia.klp.protocol.lobby_to_client.MessageType.kAnsRoomInfoList:
                    var messageAnsRoomInfoList = thrift as bridetia.klp.protocol.lobby_to_client.AnsRoomInfoList;

                    AnsRoomInfoList ansRoomInfoList = new AnsRoomInfoList();

                    ansRoomInfoList.Key = messageAnsRoomInfoList.Request_key;
                    ansRoomInfoList.Result = ErrorConverter.Convert(messageAnsRoomInfoList.Result);
                    ansRoomInfoList.RoomInfos = KLPDataConverter.Convert(messageAnsRoomInfoList.Room_infos);

                    return ansRoomInfoList;

                case bridetia.klp.protocol.lobby_to_client.MessageType.kForwardFromLobbyContents:
                    var messageForwardFromLobbyContents = thrift as bridetia.klp.protocol.lobby_to_client.ForwardFromLobbyContents;
                    ForwardFromLobbyContents forwardFromLobbyContents = new ForwardFromLobbyContents();
                    // Contents_message is passed through undecoded; unlike the user-gateway
                    // forward, no server type is copied.
                    forwardFromLobbyContents.ContentsMessage = messageForwardFromLobbyContents.Contents_message;
                    return forwardFromLobbyContents;
                default:
                    return null;
            }
        }
        #endregion

        #region Room
        /// <summary>
        /// The room server only forwards contents; the single case copies Contents_message, and
        /// every other type breaks out of the switch to the null return.
        /// </summary>
        private static IMessage ProcessRoomMessage(TBase thrift, short type)
        {
            bridetia.klp.protocol.room_to_client.MessageType theMessageType;

            theMessageType = EnumConverter.GetEnum<bridetia.klp.protocol.room_to_client.MessageType>(type);

            switch (theMessageType)
            {
                case bridetia.klp.protocol.room_to_client.MessageType.kForwardFromRoomContents:
                    var messageForwardFromRoomContents = thrift as bridetia.klp.protocol.room_to_client.ForwardFromRoomContents;
                    ForwardFromRoomContents forwardFromRoomContents = new ForwardFromRoomContents();
                    forwardFromRoomContents.ContentsMessage = messageForwardFromRoomContents.Contents_message;
                    return forwardFromRoomContents;
                default:
                    break;
            }
            return null;
        }
        #endregion

        #region Web Gateway
        /// <summary>
        /// Handles web-gateway business-contents answers and notices.
        /// </summary>
        private static IMessage ProcessWebGatewayMessage(TBase thrift, short type)
        {
            bridetia.klp.protocol.web_gateway_to_client.MessageType theMessageType;

            theMessageType = EnumConverter.GetEnum<bridetia.klp.protocol.web_gateway_to_client.MessageType>(type);

            switch (theMessageType)
            {
                case bridetia.klp.protocol.web_gateway_to_client.MessageType.kAnsBribevelBusinessContents:
                    var messageAnsBribevelBusinessContents = thrift as bridetia.klp.protocol.web_gateway_to_client.AnsBribevelBusinessContents;

                    AnsBribevelBusinessContents ansBribevelBusinessContents = new AnsBribevelBusinessContents();

                    ansBribevelBusinessContents.Key = messageAnsBribevelBusinessContents.Request_key;
                    ansBribevelBusinessContents.Result = ErrorConverter.Convert(messageAnsBribevelBusinessContents.Result);
                    ansBribevelBusinessContents.URL = messageAnsBribevelBusinessContents.Url;

                    // The Compressed flag decides whether GZipUtil.DecompressGZip runs, so the
                    // caller receives the payload already decompressed whenever Compressed is
                    // true.
                    if (messageAnsBribevelBusinessContents.Compressed)
                    {
                        ansBribevelBusinessContents.BusinessContentsMessage =
                            GZipUtil.DecompressGZip(messageAnsBribevelBusinessContents.Business_contents_message);
                    }
                    else
                    {
                        ansBribevelBusinessContents.BusinessContentsMessage =
                            messageAnsBribevelBusinessContents.Business_contents_message;
                    }

                    return ansBribevelBusinessContents;

                case bridetia.klp.protocol.web_gateway_to_client.MessageType.kNtfBribevelBusinessContents:
                    var messageNtfBribevelBusinessContents = thrift as bridetia.klp.protocol.web_gateway_to_client.NtfBribevelBusinessContents;

                    NtfBribevelBusinessContents ntfBribevelBusinessContents = new NtfBribevelBusinessContents();

                    // The notice variant has no compression check: Business_contents_message is
                    // copied exactly as received.
                    ntfBribevelBusinessContents.BusinessContentsMessage = messageNtfBribevelBusinessContents.Business_contents_message;

                    return ntfBribevelBusinessContents;
            }

            // Types outside the two cases, including unnamed values, reach this null return.
            return null;
        }
        #endregion

        #region ContentsToContents
        /// <summary>
        /// A contents-to-contents ForwardToObject is presented to the client as a
        /// ForwardFromObject, with Source converted by KLPDataConverter and Message copied
        /// unchanged.
        /// </summary>
        private static IMessage ProcessContentsToContentsMessage(TBase thrift, short type)
        {
            bridetia.klp.protocol.contents_to_contents.MessageType theMessageType;

            theMessageType = EnumConverter.GetEnum<bridetia.klp.protocol.contents_to_contents.MessageType>(type);

            switch (theMessageType)
            {
                case bridetia.klp.protocol.contents_to_contents.MessageType.kForwardToObject:
                    var messageForwardToObject = thrift as bridetia.klp.protocol.contents_to_contents.ForwardToObject;

                    ForwardFromObject forwardFromObject = new ForwardFromObject();
                    forwardFromObject.Source = KLPDataConverter.Convert(messageForwardToObject.Source);
                    forwardFromObject.Message = messageForwardToObject.Message;

                    return forwardFromObject;
            }

            return null;
        }
        #endregion

        #region Friends
        /// <summary>
        /// Handles friends-server answers: location lookups for users and for friends, and results
        /// of updating, adding and removing friends.
        /// </summary>
        private static IMessage ProcessFriendsMessage(TBase thrift, short type)
        {
            bridetia.klp.protocol.friends_to_client.MessageType theMessageType;

            theMessageType = EnumConverter.GetEnum<bridetia.klp.protocol.friends_to_client.MessageType>(type);

            switch (theMessageType)
            {
                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsUserLocations:
                    var messageAnsUserLocations = thrift as bridetia.klp.protocol.friends_to_client.AnsUserLocations;

                    AnsUserLocations ansUserLocations = new AnsUserLocations();
                    ansUserLocations.Key = messageAnsUserLocations.Request_key;
                    // A new Dictionary is built rather than reusing the Thrift map; keys are added
                    // as is and each value is converted to a KLP UserLocation on insertion, and
                    // Dictionary.Add throws ArgumentException if a key repeats.
                    ansUserLocations.Locations = new System.Collections.Generic.Dictionary<GSN, UserLocation>();
                    foreach (var pair in messageAnsUserLocations.Locations)
                    {
                        ansUserLocations.Locations.Add(pair.Key, KLPDataConverter.Convert(pair.Value));
                    }
                    return ansUserLocations;

                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsFriendLocations:
                    // Built exactly like AnsUserLocations; neither location answer sets a Result.
                    var messageAnsFriendLocations = thrift as bridetia.klp.protocol.friends_to_client.AnsFriendLocations;

                    AnsFriendLocations ansFriendLocations = new AnsFriendLocations();
                    ansFriendLocations.Key = messageAnsFriendLocations.Request_key;

                    ansFriendLocations.Locations = new System.Collections.Generic.Dictionary<GSN, UserLocation>();

                    foreach (var pair in messageAnsFriendLocations.Locations)
                    {
                        ansFriendLocations.Locations.Add(pair.Key, KLPDataConverter.Convert(pair.Value));
                    }

                    return ansFriendLocations;

                // The update, add and remove answers carry only the key and the converted Result.
                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsUpdateFriends:
                    var messageAnsUpdateFriend = thrift as bridetia.klp.protocol.friends_to_client.AnsUpdateFriends;

                    AnsUpdateFriends ansFriendUpdate = new AnsUpdateFriends();

                    ansFriendUpdate.Key = messageAnsUpdateFriend.Request_key;
                    ansFriendUpdate.Result = ErrorConverter.Convert(messageAnsUpdateFriend.Result);

                    return ansFriendUpdate;

                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsAddFriends:
                    var messageAnsAddFriend = thrift as bridetia.klp.protocol.friends_to_client.AnsAddFriends;

                    AnsAddFriends ansAddFriend = new AnsAddFriends();

                    ansAddFriend.Key = messageAnsAddFriend.Request_key;
                    ansAddFriend.Result = ErrorConverter.Convert(messageAnsAddFriend.Result);

                    return ansAddFriend;

                case bridetia.klp.protocol.friends_to_client.MessageType.kAnsRemoveFriends:
                    var messageAnsRemoveFriend = thrift as bridetia.klp.protocol.friends_to_client.AnsRemoveFriends;

                    AnsRemoveFriends ansRemoveFriend = new AnsRemoveFriends();

                    ansRemoveFriend.Key = messageAnsRemoveFriend.Request_key;
                    ansRemoveFriend.Result = ErrorConverter.Convert(messageAnsRemoveFriend.Result);

                    return ansRemoveFriend;

                default:
                    return null;
            }
        }
        #endregion

        /// <summary>
        /// Confirm it is an incorrect server answer message.
        /// </summary>
        /// <param name="message">KLP message.</param>
        /// <returns>Confirm the result of the incorrect server answer message</returns>
        private static bool CheckIncorrectServerAnswer(IMessage message)
        {
            System.Type theMessageType = message.GetType();

            // Exact type comparison rather than is or as, so a subclass of AnsLogin does not pass
            // this test.
            if (theMessageType != typeof(AnsLogin))
                return false;

            AnsLogin theLoginMessage = (message as AnsLogin);

            // An AnsLogin built by ProcessUserGatewayMessage always has Result set through
            // ErrorConverter; one built elsewhere needs a non-null Result to reach this
            // comparison.
            if (theLoginMessage.Result.Code == ErrorCode.IncorrectServer)
                return true;

            return false;
        }
    }
}
