/*
 * Wraps a long; with GSN g = 7L, long n = g gives 7. Default struct equality compares that value.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public struct GSN
    {
        private long RealValue;
        
        public GSN(long value) { RealValue = value; }
        
        public static implicit operator long(GSN value) { return value.RealValue; }
        public static implicit operator GSN(long value) { return new GSN(value); }
    }
}
