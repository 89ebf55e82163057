/*
 * Wraps an int contents error code. It converts both ways with int, and a default value reads 0.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public struct ContentsErrorCode
    {
        private int RealValue;
        
        public ContentsErrorCode(int value) { RealValue = value; }
        
        public static implicit operator int(ContentsErrorCode value) { return value.RealValue; }
        public static implicit operator ContentsErrorCode(int value) { return new ContentsErrorCode(value); }
    }
}
