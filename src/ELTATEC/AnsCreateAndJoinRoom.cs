/*
 * User-gateway answer to a create-and-join request, giving the category and room that were joined.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsCreateAndJoinRoom : AnsGateway
    {
        private CategoryID CategoryID_;
        private RoomID RoomID_;
        /// <summary>
        /// Separate from the inherited Result: an int wrapper that reads 0 when never set, so 0 and
        /// an absent code look the same.
        /// </summary>
        private ContentsErrorCode ContentsErrorCode_;
        
        public AnsCreateAndJoinRoom() : base(AnsMessageType.AnsCreateAndJoinRoom)
        {
        }
        
        public CategoryID CategoryID { get { return CategoryID_; } set { CategoryID_ = value; } }
        public RoomID RoomID { get { return RoomID_; } set { RoomID_ = value; } }
        public ContentsErrorCode ContentsErrorCode { get { return ContentsErrorCode_; } set { ContentsErrorCode_ = value; } }
    }
}
