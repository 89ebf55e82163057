/*
 * Lobby answer to a room search; the matching RoomInfo list is null until assigned, and it can be
 * empty.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsSearchRoom : AnsLobby
    {
        private System.Collections.Generic.List<RoomInfo> RoomInfos_;
        
        public AnsSearchRoom() : base(AnsMessageType.AnsSearchRoom)
        {
        }
        
        public System.Collections.Generic.List<RoomInfo> RoomInfos { get { return RoomInfos_; } set { RoomInfos_ = value; } }
    }
}
