/*
 * Friends answer that maps each user's GSN to that user's UserLocation.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class AnsFriendLocations : AnsFriends
    {
        /// <summary>
        /// Keys compare by struct value, so GSN 7 and another GSN 7 find the same entry. The map is
        /// null until assigned.
        /// </summary>
        private System.Collections.Generic.Dictionary<GSN, UserLocation> Locations_;
        
        public AnsFriendLocations() : base(AnsMessageType.AnsFriendLocations)
        {
        }
        
        public System.Collections.Generic.Dictionary<GSN, UserLocation> Locations { get { return Locations_; } set { Locations_ = value; } }
    }
}
