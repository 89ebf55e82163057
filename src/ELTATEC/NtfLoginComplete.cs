/*
 * User-gateway notice sent when login completes, saying whether the session is attached and where
 * the user is.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class NtfLoginComplete : NtfMessage
    {
        private bool IsAttached_;
        private UserLocation UserLocation_;
        /// <summary>
        /// An opaque session payload; unset, it reads as "" as a string and as null as bytes.
        /// </summary>
        private Buffer SessionInfo_;
        
        public NtfLoginComplete() : base(AnsMessageType.NtfLoginComplete)
        {
        }
        
        public bool IsAttached { get { return IsAttached_; } set { IsAttached_ = value; } }
        public UserLocation UserLocation { get { return UserLocation_; } set { UserLocation_ = value; } }
        public Buffer SessionInfo { get { return SessionInfo_; } set { SessionInfo_ = value; } }
    }
}
