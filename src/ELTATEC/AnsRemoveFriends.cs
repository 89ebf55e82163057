/*
 * Answer to a remove-friends request; it adds its own Error result on top of the AnsFriends base.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsRemoveFriends : AnsFriends
    {private Error Result_;
        
        public AnsRemoveFriends() : base(AnsMessageType.AnsRemoveFriends)
        {
        }
        
        public Error Result { get { return Result_; } set { Result_ = value; } }
    }
}
