/*
 * Base for unsolicited notices from the user gateway to the client. Unlike the answer bases, it
 * holds no Error result, only a type and a request key.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class NtfMessage : IAnswer, IMessage
    {
        private RequestKey requestKey;
        private AnsMessageType MessageType_;
        private MessageCategory MessageCategory_;
        /// <summary>
        /// Subclasses pass their own AnsMessageType, and the category is fixed to
        /// UserGatewayToClient.
        /// </summary>
        public NtfMessage(AnsMessageType Type)
        {
            MessageType_ = Type;
            MessageCategory_ = MessageCategory.UserGatewayToClient;
        }
        
        public AnsMessageType MessageType { get { return MessageType_; } }
        public MessageCategory Category { get { return MessageCategory.UserGatewayToClient; } }
        /// <summary>
        /// Unset, the key converts to int 0.
        /// </summary>
        public RequestKey Key { 
            get { return requestKey; } 
            set { requestKey = value; }
        }
    }
}
