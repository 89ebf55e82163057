/*
 * Wraps a byte array and converts implicitly to and from byte[] and string, using UTF-8 for the
 * string forms.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;
using System.Text;

namespace ELTATEC
{
    public struct Buffer
    {
        private byte[] RealValue;
        
        public Buffer(byte[] value) { RealValue = value; }
        
        /// <summary>
        /// A default Buffer gives null here, unlike the string conversion below.
        /// </summary>
        public static implicit operator byte[](Buffer value) { return value.RealValue; }
        public static implicit operator Buffer(byte[] value) { return new Buffer(value); }

        public static implicit operator string(Buffer value)
        {
            
            // Null bytes decode to "", so an unset Buffer reads as an empty string.
            if (value.RealValue == null)
                return Encoding.UTF8.GetString(new byte[] { });
            return Encoding.UTF8.GetString(value.RealValue);
        }
        public static implicit operator Buffer(string value)
        {
            // A null string becomes an empty array, never a null one. For example, "é" encodes to
            // two bytes.
            if (value == null)
                return Encoding.UTF8.GetBytes("");
            return Encoding.UTF8.GetBytes(value);
        }
    }
}
