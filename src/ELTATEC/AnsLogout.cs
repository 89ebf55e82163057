/*
 * User-gateway answer to a logout; it adds no fields to the base.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsLogout : AnsGateway
    {
        public AnsLogout() : base(AnsMessageType.AnsLogout)
        {
        }
    }
}
