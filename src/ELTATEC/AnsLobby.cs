/*
 * Base for answers sent from the lobby to the client: it holds the subclass's message type, a
 * request key and an Error result.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsLobby : IAnswer, IMessage
    {
        private Error Result_;
        private AnsMessageType MessageType_;
        private MessageCategory MessageCategory_;
        private RequestKey requestKey;
        /// <summary>
        /// Subclasses pass their own AnsMessageType; the category field is set to LobbyToClient.
        /// </summary>
        public AnsLobby(AnsMessageType Type)
        {
            MessageType_ = Type;
            MessageCategory_ = MessageCategory.LobbyToClient;
        }
        
        public AnsMessageType MessageType { get { return MessageType_; } }
        /// <summary>
        /// Returns the constant directly, so every lobby answer reports LobbyToClient whatever the
        /// stored field holds.
        /// </summary>
        public MessageCategory Category { get { return MessageCategory.LobbyToClient; } }
        /// <summary>
        /// Unset, the key converts to int 0.
        /// </summary>
        public RequestKey Key { 
            get { return requestKey; } 
            set { requestKey = value; }
        }
        public Error Result
        {
            get { return Result_; }
            set { Result_ = value; }
        }
    }
}
