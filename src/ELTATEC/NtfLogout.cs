/*
 * User-gateway notice of a logout, with a RemoveUserReason that stays at its default until set.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class NtfLogout : NtfMessage
    {
        private RemoveUserReason Reason_;
        
        public NtfLogout() : base(AnsMessageType.NtfLogout)
        {
        }
        
        public RemoveUserReason Reason { get { return Reason_; } set { Reason_ = value; } }
    }
}
