/*
 * Web-gateway notice that carries a business-contents payload in a Buffer, with no URL, unlike the
 * matching answer type.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class NtfBribevelBusinessContents : AnsWebGateway
    {
        private Buffer BusinessContentsMessage_;
        
        public NtfBribevelBusinessContents() : base(AnsMessageType.NtfBribevelBusinessContents)
        {
        }
        
        public Buffer BusinessContentsMessage { get { return BusinessContentsMessage_; } set { BusinessContentsMessage_ = value; } }
    }
}
