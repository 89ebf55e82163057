/*
 * Answer to an update-friends request; it adds its own Error result on top of the AnsFriends base.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsUpdateFriends : AnsFriends
    {private Error Result_;
        
        public AnsUpdateFriends() : base(AnsMessageType.AnsUpdateFriends)
        {
        }
        
        public Error Result { get { return Result_; } set { Result_ = value; } }
    }
}
