/*
 * User-gateway message that forwards an error from another server, with ServerType as a plain int
 * and the server's raw payload held in a Buffer.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class ErrorForwardMessage : AnsGateway
    {
        private int ServerType_;
        /// <summary>
        /// An unset payload reads as "" as a string but as null as a byte array.
        /// </summary>
        private Buffer ServerMessage_;
        
        public ErrorForwardMessage() : base(AnsMessageType.ErrorForwardMessage)
        {
        }
        
        public int ServerType { get { return ServerType_; } set { ServerType_ = value; } }
        public Buffer ServerMessage { get { return ServerMessage_; } set { ServerMessage_ = value; } }
    }
}
