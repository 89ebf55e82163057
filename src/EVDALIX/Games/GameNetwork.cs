/*
 * Builds and parses binary room messages. Each public Send writes a header of the group ID and tag
 * ID as Int32 values through BytesConversion. It then writes either up to five Int64 values or a
 * Thrift binary-encoded TBase, and the private Send passes the bytes to the ForwardRoomContents
 * singleton. Sending depends on AreYouReady, so Setup must run before any Send succeeds, and Clear
 * blocks sending again. The GetData readers consume a stream in the order its fields were written.
 * Store, Load, Copy and Clone reuse the same Thrift binary encoding to save, load or duplicate
 * messages.
 */
using EVDALIX.ELTATEC;
using ELTATEC;
using System;
using System.IO;
using System.Linq;
using Thrift.Protocol;
using Thrift.Transport;


namespace EVDALIX.Games
{
    public static class GameNetwork
    {
        #region [Send] function
        /// <summary>
        /// Checked by every send and false by default, so all Send calls return false until Setup
        /// is called.
        /// </summary>
        public static bool AreYouReady { get; set; }

        public static void Setup()
        {
            AreYouReady = true;
        }

        public static void Clear()
        {
            AreYouReady = false;
        }

        /// <summary>
        /// Writes whatever bytes the supplied converter produces for value, at the stream's current
        /// position.
        /// </summary>
        private static void Serialize<T>(MemoryStream stream,
                                         T value,
                                         Func<T, byte[]> bitConverter)
        {
            var valueArray = bitConverter(value);
            stream.Write(valueArray, 0, valueArray.Length);
        }

        /// <summary>
        /// Writes value as converted by BytesConversion.GetNetworkBytes; ReadInt32 reverses this
        /// with GetHostInt32 over 4 bytes.
        /// </summary>
        private static  void WriteInt32(MemoryStream stream, Int32 value)
        {
            var dataArray = BytesConversion.GetNetworkBytes(value);
            stream.Write(dataArray, 0, dataArray.Length);
        }

        /// <summary>
        /// Int64 counterpart of WriteInt32, read back 8 bytes at a time by ReadInt64 with
        /// GetHostInt64.
        /// </summary>
        private static void  WriteInt64(MemoryStream stream, Int64 value)
        {
            var dataArray = BytesConversion.GetNetworkBytes(value);
            stream.Write(dataArray, 0, dataArray.Length);
        }

        /// <summary>
        /// The Thrift transport has no input and uses the stream as output, so the protocol only
        /// writes, and msg is appended after any header already in the stream.
        /// </summary>
        private static void  Serialize(MemoryStream stream, TBase msg)
        {
            var transport = new TStreamTransport(null, stream);
            var protocol = new TBinaryProtocol(transport);
            msg.Write(protocol);
        }

        /// <summary>
        /// Shared exit for every public Send. It returns false for a null or empty stream or while
        /// AreYouReady is false; otherwise it forwards the stream's bytes and returns true. The
        /// group and tag are already written into those bytes by the caller.
        /// </summary>
        private static bool Send(MemoryStream stream, 
                                EVDALIX.ELTATEC.GameAdlGroupID groupID,
                                uint tagID)
        {
            if (null == stream) return false;
            if (stream.Length < 1) return false;

            if (AreYouReady == false)
            {
                return false;
            }

            stream.Position = 0;
            // ToArray returns a new array holding the whole buffer, so the caller may dispose the
            // stream as soon as this returns.
            Singleton<ForwardRoomContents>.Instance.Request(stream.ToArray());
            

            return true;
        }

        // Send function..
        public static bool Send(EVDALIX.ELTATEC.GameAdlGroupID groupID,
                                uint tagID)
        {
            // Builds a header-only frame of groupID then tagID. The uint tagID is cast to Int32,
            // so values above Int32.MaxValue are written as negatives; for example, 0x80000000
            // becomes -2147483648.
            MemoryStream memStream = null;

            try
            {
                memStream = new MemoryStream();
                memStream.Position = 0;

                WriteInt32(memStream, (Int32)groupID);
                WriteInt32(memStream, (Int32)tagID);

                return Send(memStream, groupID, tagID);
            }
            finally
            {
                // The stream is disposed on every path, including when a write throws; the
                // forwarded array is a separate copy.
                if (null != memStream) memStream.Dispose();
            }
        }

        /// <summary>
        /// Writes the same header followed by data1; the using block disposes the stream just as
        /// the try/finally form of the other overloads does.
        /// </summary>
        public static bool Send(EVDALIX.ELTATEC.GameAdlGroupID groupID,
                              uint tagID,
                              Int64 data1)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                memStream.Position = 0;

                WriteInt32(memStream, (Int32)groupID);
                WriteInt32(memStream, (Int32)tagID);
                WriteInt64(memStream, data1);

                return Send(memStream, groupID, tagID);
            }
        }

        /// <summary>
        /// The payload order is data1 then data2, and the receiving two-ref GetData must read them
        /// in that same order.
        /// </summary>
        public static bool Send(EVDALIX.ELTATEC.GameAdlGroupID groupID,
                              uint tagID,
                              Int64 data1,
                              Int64 data2)
        {
            MemoryStream memStream = null;

            try
            {
                memStream = new MemoryStream();
                memStream.Position = 0;

                WriteInt32(memStream, (Int32)groupID);
                WriteInt32(memStream, (Int32)tagID);
                WriteInt64(memStream, data1);
                WriteInt64(memStream, data2);

                return Send(memStream, groupID, tagID);
            }
            finally
            {
                if (null != memStream) memStream.Dispose();
            }
        }

        /// <summary>
        /// Three Int64 values follow the header, in the order the three-ref GetData reads them.
        /// </summary>
        public static bool Send(EVDALIX.ELTATEC.GameAdlGroupID groupID,
                              uint tagID,
                              Int64 data1,
                              Int64 data2,
                              Int64 data3)
        {
            MemoryStream memStream = null;

            try
            {
                memStream = new MemoryStream();
                memStream.Position = 0;

                WriteInt32(memStream, (Int32)groupID);
                WriteInt32(memStream, (Int32)tagID);
                WriteInt64(memStream, data1);
                WriteInt64(memStream, data2);
                WriteInt64(memStream, data3);

                return Send(memStream, groupID, tagID);
            }
            finally
            {
                if (null != memStream) memStream.Dispose();
            }
        }

        /// <summary>
        /// Four Int64 values follow the header in argument order.
        /// </summary>
        public static bool Send(GameAdlGroupID groupID,
                              uint tagID,
                              Int64 data1,
                              Int64 data2,
                              Int64 data3,
                              Int64 data4)
        {
            MemoryStream memStream = null;

            try
            {
                memStream = new MemoryStream();
                memStream.Position = 0;

                WriteInt32(memStream, (Int32)groupID);
                WriteInt32(memStream, (Int32)tagID);
                WriteInt64(memStream, data1);
                WriteInt64(memStream, data2);
                WriteInt64(memStream, data3);
                WriteInt64(memStream, data4);

                return Send(memStream, groupID, tagID);
            }
            finally
            {
                if (null != memStream) memStream.Dispose();
            }
        }

        /// <summary>
        /// Five Int64 values, the most any Int64 overload carries, follow the header in argument
        /// order.
        /// </summary>
        public static bool Send(GameAdlGroupID groupID,
                              uint tagID,
                              Int64 data1,
                              Int64 data2,
                              Int64 data3,
                              Int64 data4,
                              Int64 data5)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                memStream.Position = 0;

                WriteInt32(memStream, (Int32)groupID);
                WriteInt32(memStream, (Int32)tagID);
                WriteInt64(memStream, data1);
                WriteInt64(memStream, data2);
                WriteInt64(memStream, data3);
                WriteInt64(memStream, data4);
                WriteInt64(memStream, data5);

                return Send(memStream, groupID, tagID);
            }
        }

        /// <summary>
        /// Sends a Thrift message as the header followed by msg in Thrift binary form. A receiver
        /// positioned after the header can read it back with GetData(stream, msg) or Load.
        /// </summary>
        public static bool Send(GameAdlGroupID groupID,
                                uint tagID,
                                TBase msg)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                memStream.Position = 0;

                // group ID
                WriteInt32(memStream, (Int32)groupID);
                // tag ID
                WriteInt32(memStream, (Int32)tagID);
                // messsage body
                Serialize(memStream, msg);

                return Send(memStream, groupID, tagID);
            }
        }

        /// <summary>
        /// Extension that appends msg's Thrift binary encoding at the stream's current position,
        /// with no group or tag header; Load reads it back.
        /// </summary>
        public static void Store(this TBase msg,
                                    MemoryStream stream)
        {
            Serialize(stream, msg);
        }
        #endregion

        #region [Receive] function

        /// <summary>
        /// Reads the next 4 bytes and advances the position, so callers must read fields in the
        /// order they were written.
        /// </summary>
        static private Int32 ReadInt32(MemoryStream stream)
        {
            const int numberOfBytes = sizeof(Int32);  //:4
            byte[] tmpBytes = new byte[numberOfBytes];
            int readedSize = stream.Read(tmpBytes, 0, numberOfBytes);

            return BytesConversion.GetHostInt32(tmpBytes);
        }

        /// <summary>
        /// 8-byte counterpart of ReadInt32, decoded with GetHostInt64.
        /// </summary>
        static private Int64 ReadInt64(MemoryStream stream)
        {
            const int numberOfBytes = sizeof(Int64); //:8
            byte[] tmpBytes = new byte[numberOfBytes];
            int readedSize = stream.Read(tmpBytes, 0, numberOfBytes);

            return BytesConversion.GetHostInt64(tmpBytes);
        }

        /// <summary>
        /// Reads msg in place through a read-only Thrift transport over the stream. Any exception
        /// from msg.Read is caught and reported as false, and msg may be left partly filled.
        /// </summary>
        static private bool Deserialize<T>(MemoryStream stream,
                                            T msg)
        where T : TBase
        {
            try
            {
                var transport = new TStreamTransport(stream, null);
                var protocol = new TBinaryProtocol(transport);
                msg.Read(protocol);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads one Int32, such as a group or tag ID from a frame header.
        /// </summary>
        static public Int32 GetData32(MemoryStream stream)
        {
            return ReadInt32(stream);
        }

        /// <summary>
        /// Returns the next Int64 directly rather than through a ref.
        /// </summary>
        static public Int64 GetData(MemoryStream stream)
        {
            return ReadInt64(stream);
        }

        /// <summary>
        /// The ref overloads read each Int64 in argument order and always return true; the results
        /// depend only on the bytes at the stream's position.
        /// </summary>
        static public bool GetData(MemoryStream stream,
                                    ref long data1)
        {
            data1 = ReadInt64(stream);
            return true;
        }

        /// <summary>
        /// The two reads advance the stream by 16 bytes: data1 comes from the first 8 and data2
        /// from the next 8.
        /// </summary>
        static public bool GetData(MemoryStream stream,
                                   ref long data1,
                                   ref long data2)
        {
            data1 = ReadInt64(stream);
            data2 = ReadInt64(stream);

            return true;
        }

        /// <summary>
        /// Consumes 24 bytes, giving data1, data2 and data3 in write order.
        /// </summary>
        static public bool GetData(MemoryStream stream,
                                   ref long data1,
                                   ref long data2,
                                   ref long data3)
        {
            data1 = ReadInt64(stream);
            data2 = ReadInt64(stream);
            data3 = ReadInt64(stream);

            return true;
        }
        /// <summary>
        /// Consumes 32 bytes, four Int64 values in write order.
        /// </summary>
        static public bool GetData(MemoryStream stream,
                                    ref long data1,
                                    ref long data2,
                                    ref long data3,
                                    ref long data4)
        {
            data1 = ReadInt64(stream);
            data2 = ReadInt64(stream);
            data3 = ReadInt64(stream);
            data4 = ReadInt64(stream);

            return true;
        }

        /// <summary>
        /// Consumes 40 bytes, matching the five-value Send payload.
        /// </summary>
        static public bool GetData(MemoryStream stream,
                                    ref long data1,
                                    ref long data2,
                                    ref long data3,
                                    ref long data4,
                                    ref long data5)
        {
            data1 = ReadInt64(stream);
            data2 = ReadInt64(stream);
            data3 = ReadInt64(stream);
            data4 = ReadInt64(stream);
            data5 = ReadInt64(stream);

            return true;
        }

        /// <summary>
        /// Fills msg from the stream's current position and returns false if Thrift decoding
        /// throws.
        /// </summary>
        static public bool GetData(MemoryStream stream,
                                   TBase msg)
        {
            return Deserialize(stream, msg);
        }

        /// <summary>
        /// Extension form of the same read, letting a message load itself; it pairs with Store.
        /// </summary>
        static public bool Load(this TBase msg,
                                MemoryStream stream)
        {
            return Deserialize(stream, msg);
        }

        /// <summary>
        /// Makes msg a copy of srcMsg by serialising srcMsg into a new stream and reading it back
        /// into msg. The decode result is discarded, so a failure is not reported.
        /// </summary>
        static public void Copy(this TBase msg,
                                TBase srcMsg)
        {
            MemoryStream memStream = null;

            try
            {
                memStream = new MemoryStream();
                Serialize(memStream, srcMsg);

                // Serialize leaves the position at the end, so the stream must be rewound or Read
                // would find no bytes.
                memStream.Position = 0;

                var dummy = Deserialize(memStream, msg);
            }
            finally
            {
                if (null != memStream) memStream.Dispose();
            }
        }

        /// <summary>
        /// Needs a parameterless constructor to create the empty target, which Copy then fills from
        /// msg's encoded fields, giving a separate object.
        /// </summary>
        static public T Clone<T>(this T msg) where T : TBase, new()
        {
            var newMsg = new T();
            Copy(newMsg, msg);

            return newMsg;
        }
        #endregion

    }
}
