/*
 * User-gateway notice that carries a text message, which is null until set.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class NtfNotice : NtfMessage
    {
        private string NoticeMessage_;
        
        public NtfNotice() : base(AnsMessageType.NtfNotice)
        {
        }
        
        public string NoticeMessage { get { return NoticeMessage_; } set { NoticeMessage_ = value; } }
    }
}
