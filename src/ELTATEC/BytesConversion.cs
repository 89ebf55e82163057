/*
 * Converts integers to and from big-endian (network order) byte arrays. GetNetworkBytes takes the
 * platform's BitConverter bytes and reverses them in place on a little-endian host. The GetHost
 * readers apply the same reversal to the caller's array before reading from offset 0. ReverseBytes
 * is the one shared helper, and a big-endian host skips it, so both directions pass bytes through
 * unchanged there.
 */
using System;
using System.Text;

namespace ELTATEC
{
    public class BytesConversion
    {
        /// <summary>
        /// Example on a little-endian host: 0x0102 comes from BitConverter as {0x02, 0x01} and is
        /// returned as {0x01, 0x02}. The other GetNetworkBytes overloads do the same for their 2, 4
        /// or 8 bytes.
        /// </summary>
        public static Byte[] GetNetworkBytes(Int16 value)
        {
            Byte[] value_bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                ReverseBytes(value_bytes);
            }
            return value_bytes;
        }
        public static Byte[] GetNetworkBytes(Int32 value)
        {
            Byte[] value_bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                ReverseBytes(value_bytes);
            }
            return value_bytes;
        }
        public static Byte[] GetNetworkBytes(Int64 value)
        {
            Byte[] value_bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                ReverseBytes(value_bytes);
            }
            return value_bytes;
        }
        public static Byte[] GetNetworkBytes(UInt16 value)
        {
            Byte[] value_bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                ReverseBytes(value_bytes);
            }
            return value_bytes;
        }
        public static Byte[] GetNetworkBytes(UInt32 value)
        {
            Byte[] value_bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                ReverseBytes(value_bytes);
            }
            return value_bytes;
        }
        public static Byte[] GetNetworkBytes(UInt64 value)
        {
            Byte[] value_bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                ReverseBytes(value_bytes);
            }
            return value_bytes;
        }
        /// <summary>
        /// On a little-endian host the caller's array is reversed in place, so afterwards it holds
        /// host order and a second call on it reads a different value. The array should be exactly
        /// two bytes long. A shorter one makes BitConverter throw. A longer one is reversed as a
        /// whole, so the value comes from its last two bytes: {0, 0, 0x01, 0x02} gives 0x0102 here
        /// but 0 on a big-endian host. The other GetHost readers follow the same rules for their
        /// own width.
        /// </summary>
        public static Int16 GetHostInt16(Byte[] bytes)
        {
            if (BitConverter.IsLittleEndian == false)
            {
                return BitConverter.ToInt16(bytes, 0);
            }
            else
            {
                ReverseBytes(bytes);
                return BitConverter.ToInt16(bytes, 0);
            }
        }
        public static Int32 GetHostInt32(Byte[] bytes)
        {
            if (BitConverter.IsLittleEndian == false)
            {
                return BitConverter.ToInt32(bytes, 0);
            }
            else
            {
                ReverseBytes(bytes);
                return BitConverter.ToInt32(bytes, 0);
            }
        }
        public static Int64 GetHostInt64(Byte[] bytes)
        {
            if (BitConverter.IsLittleEndian == false)
            {
                return BitConverter.ToInt64(bytes, 0);
            }
            else
            {
                ReverseBytes(bytes);
                return BitConverter.ToInt64(bytes, 0);
            }
        }
        public static UInt16 GetHostUInt16(Byte[] bytes)
        {
            if (BitConverter.IsLittleEndian == false)
            {
                return BitConverter.ToUInt16(bytes, 0);
            }
            else
            {
                ReverseBytes(bytes);
                return BitConverter.ToUInt16(bytes, 0);
            }
        }
        public static UInt32 GetHostUInt32(Byte[] bytes)
        {
            if (BitConverter.IsLittleEndian == false)
            {
                return BitConverter.ToUInt32(bytes, 0);
            }
            else
            {
                ReverseBytes(bytes);
                return BitConverter.ToUInt32(bytes, 0);
            }
        }
        public static UInt64 GetHostUInt64(Byte[] bytes)
        {
            if (BitConverter.IsLittleEndian == false)
            {
                return BitConverter.ToUInt64(bytes, 0);
            }
            else
            {
                ReverseBytes(bytes);
                return BitConverter.ToUInt64(bytes, 0);
            }
        }
        /// <summary>
        /// Swaps mirrored pairs, moving endIndex down as startIndex moves up. Length 4 swaps 0 with
        /// 3 and 1 with 2. For odd lengths the middle byte stays put because the loop stops at
        /// Length / 2. A null array throws on Length.
        /// </summary>
        static void ReverseBytes(Byte[] bytes)
        {
            if (bytes.Length == 0)
                return;
            
            byte bTemp;
            for (int startIndex = 0, endIndex = bytes.Length - 1; startIndex < bytes.Length / 2; startIndex++)
            {
                bTemp = bytes[startIndex];
                bytes[startIndex] = bytes[endIndex];
                bytes[endIndex] = bTemp;
                endIndex--;
            }
        }
    }
}
