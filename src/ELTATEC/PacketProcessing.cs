/*
 * Turns library messages into Datagrams and back using Thrift structures. An outgoing message in
 * one of the four client-to-backend categories is first serialized into a datagram. That datagram
 * is then wrapped in a client-to-user-gateway ForwardMessage with its bytes, the target server and
 * a forward type, and sent under the gateway's own category and type. Incoming gateway
 * ForwardMessages are unwrapped and their inner datagram is deserialized again. Everything else
 * goes straight to the answer converter.
 */
using Thrift.Protocol;
using bridetia.klp.protocol;
using bridetia.klp.protocol.client_to_user_gateway;
using client_to_friends = bridetia.klp.protocol.client_to_friends;

namespace ELTATEC
{
    public static class MessageSerializer
    {
        public static Datagram Serialize(IMessage message)
        {
            TBase thrift = null;

            short category = -1;
            short type = -1;

            // A message the request converter cannot map yields null instead of a datagram.
            if (!RequestMessageConverter.ConvertToThriftMessage(message, out category, out type, out thrift))
                return null;

            // Null means the message is not for a backend and is sent unwrapped. Otherwise
            // category and type have already been rewritten by ref to the gateway forward message.
            TBase forward_thrift = MessageWrapper.WrappingForwardMessage(ref category, ref type, thrift);
            if (forward_thrift != null)
                thrift = forward_thrift;

            return Serializer.Serialize(category, type, thrift);
        }

        public static IMessage Deserialize(Datagram datagram)
        {
            short category = datagram.Category;
            short type = datagram.Type;

            TBase thrift = Serializer.Deserialize(datagram);
            if (thrift == null)
                return null;

            // Recursion handles the inner datagram, so an envelope nested in an envelope is
            // unwrapped again. If the envelope's payload is shorter than 4 bytes,
            // Datagram.Deserialize returns null and the ForwardMessage itself goes to the answer
            // converter.
            Datagram forward_datagram = MessageWrapper.UnwrappingForwardMessage(category, type, thrift);
            if (forward_datagram != null)
                return Deserialize(forward_datagram);

            return AnswerMessageConverter.ConvertToKLPMessage(thrift, category, type);
        }
    }

    public static class MessageWrapper
    {
        public static TBase WrappingForwardMessage(ref short category, ref short type, TBase thrift)
        {
            if (!isToBackendMessage(category, type))
                return null;

            // The envelope and the categories below are the protocol types, qualified because inside namespace
            // ELTATEC the bare names bind to ELTATEC.ForwardMessage and ELTATEC.MessageCategory.
            bridetia.klp.protocol.client_to_user_gateway.ForwardMessage forwardMessage = new bridetia.klp.protocol.client_to_user_gateway.ForwardMessage();

            // The inner datagram is built with the original category and type. They are
            // overwritten only at the end, after Server_type and the forward type have been
            // derived from them.
            Datagram datagram = Serializer.Serialize(category, type, thrift);

            forwardMessage.Server_type = EnumConverter.ToThriftServer(category);
            forwardMessage.Enveloped_message = Datagram.Serialize(datagram);
            // Null from ForwardType, which comes from a friends message type outside its switch,
            // leaves Forward_type unset.
            ForwardType? forwardType = ForwardType(category, type);
            if (forwardType != null)
                forwardMessage.Forward_type = forwardType.Value;

            category = EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kClientToUserGateway);
            type = EnumConverter.ConvertToInt16(MessageType.kForwardMessage);
            
            return forwardMessage;
        }

        public static Datagram UnwrappingForwardMessage(short category, short type, TBase thriftMessage)
        {
            if (!isForwardMessageFromUserGateway(category, type))
                return null;

            // Takes the payload as the user-gateway-to-client ForwardMessage and parses its
            // envelope bytes as one complete datagram.
            bridetia.klp.protocol.user_gateway_to_client.ForwardMessage forwardMessage = thriftMessage as bridetia.klp.protocol.user_gateway_to_client.ForwardMessage;
            return Datagram.Deserialize(forwardMessage.Enveloped_message, forwardMessage.Enveloped_message.Length);
        }

        /// <summary>
        /// Decides by category only; type is ignored, as it is in isFromBackMessage.
        /// </summary>
        public static bool isToBackendMessage(short category, short type)
        {
            if (category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kClientToLobby)
                || category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kClientToRoom)
                || category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kClientToWebGateway)
                || category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kClientToFriends))
                return true;
            return false;
        }
        public static bool isFromBackMessage(short category, short type)
        {
            if (category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kLobbyToClient)
                || category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kRoomToClient)
                || category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kWebGatewayToClient)
                || category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kFriendsToClient))
                return true;
            return false;
        }
        /// <summary>
        /// Needs both the user-gateway-to-client category and that category's forward message type.
        /// </summary>
        public static bool isForwardMessageFromUserGateway(short category, short type)
        {
            return category == EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kUserGatewayToClient) &&
                type == EnumConverter.ConvertToInt16(bridetia.klp.protocol.user_gateway_to_client.MessageType.kForwardMessage);
        }

        /// <summary>
        /// Same friends mapping as ForwardType, but writes into an existing envelope. It leaves the
        /// envelope untouched for other categories and for friends types outside the switch.
        /// </summary>
        public static void WrapForwardType(short category, short type, ref bridetia.klp.protocol.client_to_user_gateway.ForwardMessage thriftMessage)
        {
            if (category != EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kClientToFriends))
                return;

            switch (EnumConverter.GetEnum<client_to_friends.MessageType>(type))
            {
                case client_to_friends.MessageType.kReqUserLocations:
                case client_to_friends.MessageType.kReqFriendLocations:
                    thriftMessage.Forward_type = bridetia.klp.protocol.ForwardType.kAnycast;
                    break;
                case client_to_friends.MessageType.kReqUpdateFriends:
                case client_to_friends.MessageType.kReqAddFriends:
                case client_to_friends.MessageType.kReqRemoveFriends:
                    thriftMessage.Forward_type = bridetia.klp.protocol.ForwardType.kMulticast;
                    break;
            }
        }

        /// <summary>
        /// Non-friends categories always get anycast. Among friends messages, location requests get
        /// anycast; update, add and remove requests get multicast; any other type gets null.
        /// </summary>
        public static ForwardType? ForwardType(short category, short type)
        {
            if (category != EnumConverter.ConvertToInt16(bridetia.klp.protocol.MessageCategory.kClientToFriends))
                return bridetia.klp.protocol.ForwardType.kAnycast;

            switch (EnumConverter.GetEnum<client_to_friends.MessageType>(type))
            {
                case client_to_friends.MessageType.kReqUserLocations:
                case client_to_friends.MessageType.kReqFriendLocations:
                    return bridetia.klp.protocol.ForwardType.kAnycast;
                case client_to_friends.MessageType.kReqUpdateFriends:
                case client_to_friends.MessageType.kReqAddFriends:
                case client_to_friends.MessageType.kReqRemoveFriends:
                    return bridetia.klp.protocol.ForwardType.kMulticast;
            }
            return null;
        }
    }
}
