using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    /// <summary>
    /// Wraps an int; the implicit conversions in both directions mean plain ints are accepted
    /// without checks.
    /// </summary>
    public struct SSN
    {
        private int RealValue;
        
        public SSN(int value) { RealValue = value; }
        
        public static implicit operator int(SSN value) { return value.RealValue; }
        public static implicit operator SSN(int value) { return new SSN(value); }
    }
}
