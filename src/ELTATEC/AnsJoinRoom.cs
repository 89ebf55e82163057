/*
 * User-gateway answer to a join-room request, giving the category and room joined.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsJoinRoom : AnsGateway
    {
        private CategoryID CategoryID_;
        private RoomID RoomID_;
        /// <summary>
        /// A contents-level code kept beside the base Result; it reads 0 when never set.
        /// </summary>
        private ContentsErrorCode ContentsErrorCode_;
        
        public AnsJoinRoom() : base(AnsMessageType.AnsJoinRoom)
        {
        }
        
        public CategoryID CategoryID { get { return CategoryID_; } set { CategoryID_ = value; } }
        public RoomID RoomID { get { return RoomID_; } set { RoomID_ = value; } }
        public ContentsErrorCode ContentsErrorCode { get { return ContentsErrorCode_; } set { ContentsErrorCode_ = value; } }
    }
}
