/*
 * Web-gateway answer that carries a URL and a raw business-contents payload, with the
 * AnsBribevelBusinessContents type set by its constructor.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsBribevelBusinessContents : AnsWebGateway
    {
        private string URL_;
        /// <summary>
        /// As a Buffer, it can be assigned from a byte array or a string. Unset, it reads as "" but
        /// as a null byte array.
        /// </summary>
        private Buffer BusinessContentsMessage_;
        
        public AnsBribevelBusinessContents() : base(AnsMessageType.AnsBribevelBusinessContents)
        {
        }
        
        public string URL { get { return URL_; } set { URL_ = value; } }
        public Buffer BusinessContentsMessage { get { return BusinessContentsMessage_; } set { BusinessContentsMessage_ = value; } }
    }
}
