/*
 * Wraps an int request key; RequestKey k = 3 converts back to int 3, and an unset key gives 0.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public struct RequestKey
    {
        private int RealValue;
        
        public RequestKey(int value) { RealValue = value; }
        
        public static implicit operator int(RequestKey value) { return value.RealValue; }
        public static implicit operator RequestKey(int value) { return new RequestKey(value); }
    }
}
