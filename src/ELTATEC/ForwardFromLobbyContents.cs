/*
 * Lobby message that relays a raw contents payload to the client in a Buffer; it adds nothing else
 * to the base.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class ForwardFromLobbyContents : AnsLobby
    {
        private Buffer ContentsMessage_;
        
        public ForwardFromLobbyContents() : base(AnsMessageType.ForwardFromLobbyContents)
        {
        }
        
        public Buffer ContentsMessage { get { return ContentsMessage_; } set { ContentsMessage_ = value; } }
    }
}
