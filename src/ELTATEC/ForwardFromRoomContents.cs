/*
 * Room message that relays a raw contents payload in a Buffer; it adds nothing else to the base.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class ForwardFromRoomContents : AnsRoom
    {
        private Buffer ContentsMessage_;
        
        public ForwardFromRoomContents() : base(AnsMessageType.ForwardFromRoomContents)
        {
        }
        
        public Buffer ContentsMessage { get { return ContentsMessage_; } set { ContentsMessage_ = value; } }
    }
}
