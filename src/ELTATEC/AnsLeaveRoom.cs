/*
 * User-gateway answer to leaving a room; it adds no fields to the base.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsLeaveRoom : AnsGateway
    {
        public AnsLeaveRoom() : base(AnsMessageType.AnsLeaveRoom)
        {
        }
    }
}
