/*
 * Friends answer that maps GSN keys to UserLocation values. Keys compare by their long value, and
 * the map is null until assigned.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsUserLocations : AnsFriends
    {
        private System.Collections.Generic.Dictionary<GSN, UserLocation> Locations_;
        
        public AnsUserLocations() : base(AnsMessageType.AnsUserLocations)
        {
        }
        
        public System.Collections.Generic.Dictionary<GSN, UserLocation> Locations { get { return Locations_; } set { Locations_ = value; } }
    }
}
