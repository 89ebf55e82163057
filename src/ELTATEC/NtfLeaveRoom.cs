/*
 * User-gateway notice that someone left a room, with a RemoveUserReason that stays at its default
 * until set.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class NtfLeaveRoom : NtfMessage
    {
        private RemoveUserReason Reason_;
        
        public NtfLeaveRoom() : base(AnsMessageType.NtfLeaveRoom)
        {
        }
        
        public RemoveUserReason Reason { get { return Reason_; } set { Reason_ = value; } }
    }
}
