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
        
        /// <summary>
        /// Service number the game logs in with. The number is not in the tree; it is chosen here once.
        /// </summary>
        public static readonly SSN Selledor2 = new SSN(2);

        public SSN(int value) { RealValue = value; }
        
        public static implicit operator int(SSN value) { return value.RealValue; }
        public static implicit operator SSN(int value) { return new SSN(value); }
    }
}
