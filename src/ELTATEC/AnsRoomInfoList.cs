/*
 * Lobby answer that lists room information; the list is null until a caller assigns one.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsRoomInfoList : AnsLobby
    {
        private System.Collections.Generic.List<RoomInfo> RoomInfos_;
        
        public AnsRoomInfoList() : base(AnsMessageType.AnsRoomInfoList)
        {
        }
        
        public System.Collections.Generic.List<RoomInfo> RoomInfos { get { return RoomInfos_; } set { RoomInfos_ = value; } }
    }
}
