/*
 * Base for answers sent from the user gateway to the client: it stores the subclass's message
 * type, a request key and an Error result.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsGateway : IAnswer, IMessage
    {
        private Error Result_;
        private AnsMessageType messageType_;
        private MessageCategory messageCategory_;
        private RequestKey requestKey;
        /// <summary>
        /// Each subclass passes its own AnsMessageType here; the category field is set to
        /// UserGatewayToClient.
        /// </summary>
        public AnsGateway(AnsMessageType Type)
        {
            messageType_ = Type;
            messageCategory_ = MessageCategory.UserGatewayToClient;
        }
        
        public AnsMessageType MessageType { get { return messageType_; } }
        /// <summary>
        /// Returns the constant itself rather than messageCategory_, so the reported category never
        /// varies.
        /// </summary>
        public MessageCategory Category { get { return MessageCategory.UserGatewayToClient; } }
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
