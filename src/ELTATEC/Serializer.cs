using System;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    /// <summary>
    /// This class is offer a function tat is serialized and deserialized at Thrift datagram
    /// </summary>
    public class Serializer
    {
        public Serializer()
        {
        }

        /// <summary>
        /// Serialize a thirft datagram from KLP datagram.
        /// </summary>
        /// <param name="category">Message Category.</param>
        /// <param name="type">Message MessageType.</param>
        /// <param name="message">Thrift message.</param>
        /// <returns>If fail, then null.</returns>
        public static Datagram Serialize(short category, short type, TBase message)
        {
            // A null message gives null instead of throwing.
            if (message == null)
                return null;

            using (MemoryStream stream = new MemoryStream())
            {
                // Output-only transport: the input stream is null because this path only writes.
                TStreamTransport transport = new TStreamTransport(null, stream);

                TBinaryProtocol protocol = new TBinaryProtocol(transport);

                message.Write(protocol);

                // A message that writes no bytes also gives null, so callers see one failure value
                // for both cases.
                if (0 >= stream.Length)
                    return null;

                // ToArray copies only the bytes written, not the stream's spare capacity.
                return new Datagram(category, type, stream.ToArray());
            }
        }

        /// <summary>
        /// Deserialize a Thrift datagram given the messages.
        /// </summary>
        /// <param name="datagram">Datagram.Header message Category.</param>
        /// <returns>If fail, then null.</returns>
        public static TBase Deserialize(Datagram datagram)
        {
            using (MemoryStream stream = new MemoryStream(datagram.GetBody()))
            {
                TStreamTransport transport = new TStreamTransport(stream, null);

                TBinaryProtocol protocol = new TBinaryProtocol(transport);

                // Returns the empty Thrift object for this category and type pair. An unknown pair
                // gives null before the body is read.
                TBase thrift = ThriftFactory.AnswerThriftMessage(datagram.Category, datagram.Type);

                if (thrift == null)
                    return null;

                // Fills the object in place from the body bytes.
                thrift.Read(protocol);

                return thrift;
            }
        }

        /// <summary>
        /// Transporter the stream object as a byte array.
        /// </summary>
        /// <param name="stream">Memory stream</param>
        /// <param name="bytesBuffer">Byte array</param>
        /// <returns>Size of the byte array.</returns>
        private static int ReadWroteMessage(MemoryStream stream, out byte[] bytesBuffer)
        {
            // Reads at most 512000 bytes. A stream longer than that is cut off at that size.
            const int MAX_BUFFER = 512000;

            bytesBuffer = new byte[MAX_BUFFER];

            // Rewinds first so the read starts at the beginning, even right after a write left
            // Position at the end.
            stream.Position = 0;

            return stream.Read(bytesBuffer, 0, MAX_BUFFER);
        }
    }
}
