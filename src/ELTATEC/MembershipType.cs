using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    /// <summary>
    /// Wraps a plain int; both implicit conversions let any int pass as a membership type with no
    /// range check.
    /// </summary>
    public struct MembershipType
    {
        private int RealValue;
        
        /// <summary>
        /// Login kind of the game's sign-in. The number is not in the tree; it is chosen here once.
        /// </summary>
        public static readonly MembershipType BribevelLoginYYYYMMDD = new MembershipType(1);

        public MembershipType(int value) { RealValue = value; }
        
        public static implicit operator int(MembershipType value) { return value.RealValue; }
        public static implicit operator MembershipType(int value) { return new MembershipType(value); }
    }
}
