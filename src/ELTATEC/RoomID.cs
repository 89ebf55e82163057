/*
 * Wraps a long room number; RoomID r = 10L converts back to long 10, and an unset value gives 0.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public struct RoomID
    {
        private long RealValue;
        
        public RoomID(long value) { RealValue = value; }
        
        public static implicit operator long(RoomID value) { return value.RealValue; }
        public static implicit operator RoomID(long value) { return new RoomID(value); }
    }
}
