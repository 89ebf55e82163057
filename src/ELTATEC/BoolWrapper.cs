/*
 * Holds a bool inside a class, so every holder of the reference sees the same value when it
 * changes.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class BoolWrapper
    {
        private bool Val_;
        
        public BoolWrapper(bool val) { Value = val; }
        
        public bool Value { get { return Val_; } set { Val_ = value; } }
    }
}
