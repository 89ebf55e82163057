/*
 * User-gateway answer to a random join, giving the category and room that were picked and joined.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsRandomJoinRoom : AnsGateway
    {
        private CategoryID CategoryID_;
        private RoomID RoomID_;
        /// <summary>
        /// A contents-level code beside the base Result; it reads 0 when never set.
        /// </summary>
        private ContentsErrorCode ContentsErrorCode_;
        
        public AnsRandomJoinRoom() : base(AnsMessageType.AnsRandomJoinRoom)
        {
        }
        
        public CategoryID CategoryID { get { return CategoryID_; } set { CategoryID_ = value; } }
        public RoomID RoomID { get { return RoomID_; } set { RoomID_ = value; } }
        public ContentsErrorCode ContentsErrorCode { get { return ContentsErrorCode_; } set { ContentsErrorCode_ = value; } }
    }
}
