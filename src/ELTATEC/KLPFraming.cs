using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;

namespace ELTATEC
{
    /// <summary>
    /// Wire form of one datagram, shared by the client's connection managers and the stand-in
    /// gateway. On a stream (TCP) each datagram is preceded by its length as a 4-byte big-endian
    /// int (NetOrderStream.Write(int)); a WebSocket binary message carries one datagram and no
    /// length. The 4-byte header (category, type) always travels in clear; the body is scrambled
    /// with Obfuscation and the key is the datagram's length in bytes, except for the messages
    /// Obfuscation.IsExceptedObfuscation names.
    /// </summary>
    public static class KLPFraming
    {
        public const int LengthSize = 4;

        public static int ObfuscationKey(int datagramLength)
        {
            return datagramLength;
        }

        /// <summary>
        /// Datagram to wire bytes (no length prefix); the body is scrambled unless excepted.
        /// </summary>
        public static byte[] Encode(Datagram datagram)
        {
            byte[] bytes = Datagram.Serialize(datagram);
            if (!Obfuscation.IsExceptedObfuscation(datagram.Category, datagram.Type))
                Obfuscation.Obfuscate(bytes, bytes.Length - KLPAttributes.HeaderSize, KLPAttributes.HeaderSize, ObfuscationKey(bytes.Length));
            return bytes;
        }

        /// <summary>
        /// Wire bytes (no length prefix) to a datagram; null when shorter than the header.
        /// </summary>
        public static Datagram Decode(byte[] bytes)
        {
            if (bytes == null || bytes.Length < KLPAttributes.HeaderSize)
                return null;

            short category = BytesConversion.GetHostInt16(new byte[] { bytes[0], bytes[1] });
            short type = BytesConversion.GetHostInt16(new byte[] { bytes[2], bytes[3] });
            if (!Obfuscation.IsExceptedObfuscation(category, type))
                Obfuscation.Deobfuscate(bytes, bytes.Length - KLPAttributes.HeaderSize, KLPAttributes.HeaderSize, ObfuscationKey(bytes.Length));
            return Datagram.Deserialize(bytes, bytes.Length);
        }

        /// <summary>
        /// Writes length and bytes in one write.
        /// </summary>
        public static void WriteFrame(Stream stream, byte[] bytes)
        {
            NetOrderStream frame = new NetOrderStream();
            frame.Write(bytes.Length);
            frame.Write(bytes, bytes.Length);
            stream.Write(frame.GetBuffer(), 0, (int)frame.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads one length-prefixed datagram. Null when the stream ends before a frame starts;
        /// IOException when it ends inside one or the length is out of range.
        /// </summary>
        public static byte[] ReadFrame(Stream stream)
        {
            byte[] lengthBytes = new byte[LengthSize];
            if (!ReadFully(stream, lengthBytes, true))
                return null;

            int length = new NetOrderStream(lengthBytes).ReadInt32();
            if (length < KLPAttributes.HeaderSize || length > KLPAttributes.MaxMessageSize)
                throw new IOException("invalid datagram length : " + length);

            byte[] bytes = new byte[length];
            ReadFully(stream, bytes, false);
            return bytes;
        }

        /// <summary>
        /// Reads one WebSocket binary message; null when the peer closed.
        /// </summary>
        public static byte[] ReadMessage(WebSocket webSocket)
        {
            byte[] buffer = new byte[8192];
            using (MemoryStream message = new MemoryStream())
            {
                while (true)
                {
                    WebSocketReceiveResult result = webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                    if (result.MessageType == WebSocketMessageType.Close)
                        return null;
                    message.Write(buffer, 0, result.Count);
                    if (message.Length > KLPAttributes.MaxMessageSize)
                        throw new IOException("datagram over the max size");
                    if (result.EndOfMessage)
                        return message.ToArray();
                }
            }
        }

        public static void WriteMessage(WebSocket webSocket, byte[] bytes)
        {
            webSocket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, CancellationToken.None).GetAwaiter().GetResult();
        }

        static bool ReadFully(Stream stream, byte[] buffer, bool endAllowed)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    if (offset == 0 && endAllowed)
                        return false;
                    throw new EndOfStreamException("connection closed inside a datagram");
                }
                offset += read;
            }
            return true;
        }
    }
}
