/*
 * Lobby answer that lists categories; its constructor fixes the type tag and its category reads
 * LobbyToClient.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsCategoryList : AnsLobby
    {
        /// <summary>
        /// Null until a caller assigns a list, so readers must check for null as well as for an
        /// empty list.
        /// </summary>
        private System.Collections.Generic.List<CategoryInfo> Categories_;
        
        public AnsCategoryList() : base(AnsMessageType.AnsCategoryList)
        {
        }
        
        public System.Collections.Generic.List<CategoryInfo> Categories { get { return Categories_; } set { Categories_ = value; } }
    }
}
