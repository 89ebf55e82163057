/*
 * User-gateway answer that reports an SSN plus protocol and server version numbers, each as a
 * plain int, for both the KLP layer and the contents layer.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsVersion : AnsGateway
    {
        private SSN SSN_;
        /// <summary>
        /// Each version field reads 0 if the sender never set it, so a 0 cannot be told apart from
        /// an absent value. Nothing here checks or compares the values.
        /// </summary>
        private int KLPProtocolVersion_;
        private int KLPServerVersion_;
        private int ContentsProtocolVersion_;
        private int ContentsServerVersion_;
        
        public AnsVersion() : base(AnsMessageType.AnsVersion)
        {
        }
        
        public SSN SSN { get { return SSN_; } set { SSN_ = value; } }
        public int KLPProtocolVersion { get { return KLPProtocolVersion_; } set { KLPProtocolVersion_ = value; } }
        public int KLPServerVersion { get { return KLPServerVersion_; } set { KLPServerVersion_ = value; } }
        public int ContentsProtocolVersion { get { return ContentsProtocolVersion_; } set { ContentsProtocolVersion_ = value; } }
        public int ContentsServerVersion { get { return ContentsServerVersion_; } set { ContentsServerVersion_ = value; } }
    }
}
