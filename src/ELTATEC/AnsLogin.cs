/*
 * User-gateway answer to a login, returning the user's GSN, an ip and port pair, and a contents
 * result string.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsLogin : AnsGateway
    {
        private GSN GSN_;
        private string ip_;
        /// <summary>
        /// A plain int with no range check; it reads 0 when unset, and ip stays null.
        /// </summary>
        private int port_;
        private string ContentResult_;
        
        public AnsLogin() : base(AnsMessageType.AnsLogin)
        {
        }
        
        public GSN GSN { get { return GSN_; } set { GSN_ = value; } }
        public string ip { get { return ip_; } set { ip_ = value; } }
        public int port { get { return port_; } set { port_ = value; } }
        public string ContentResult { get { return ContentResult_; } set { ContentResult_ = value; } }
    }
}
