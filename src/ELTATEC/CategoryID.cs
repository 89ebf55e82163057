/*
 * Wraps an int category number; with CategoryID c = 5, int n = c gives 5.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public struct CategoryID
    {
        private int RealValue;
        
        public CategoryID(int value) { RealValue = value; }
        
        public static implicit operator int(CategoryID value) { return value.RealValue; }
        public static implicit operator CategoryID(int value) { return new CategoryID(value); }
    }
}
