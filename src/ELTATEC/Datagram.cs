/*
 * Holds one message frame: a 16-bit category, a 16-bit type and an opaque body. Serialize writes
 * category, type, then all body bytes through NetOrderStream. Deserialize reads them back in that
 * order and returns null when fewer than 4 bytes remain.
 */
namespace ELTATEC
{
    public class Datagram
    {
        readonly short category;
        readonly short type;
        readonly byte[] body;

        public Datagram(short category, short type, byte[] body)
        {
            this.category = category;
            this.type = type;
            this.body = body;
        }

        public short Category
        {
            get { return category; }
        }

        public short Type
        {
            get { return type; }
        }

        /// <summary>
        /// Returns the stored array itself, so a caller's changes show up in this datagram and in
        /// any later Serialize.
        /// </summary>
        public byte[] GetBody()
        {
            return body;
        }

        public static byte[] Serialize(Datagram message)
        {
            NetOrderStream stream = new NetOrderStream();
            Datagram.Serialize(message, stream);
            return stream.ToArray();
        }

        public static void Serialize(Datagram message, NetOrderStream toStream)
        {
            toStream.Write(message.Category);
            toStream.Write(message.Type);
            toStream.Write(message.GetBody(), message.GetBody().Length);
        }

        public static Datagram Deserialize(byte[] buffer, int length)
        {
            NetOrderStream stream = new NetOrderStream(buffer, length);
            return Datagram.Deserialize(stream);
        }

        public static Datagram Deserialize(NetOrderStream fromStream)
        {
            if ((fromStream.Length - fromStream.Position) < 4) { return null; }

            short category = fromStream.ReadInt16();
            short type = fromStream.ReadInt16();

            // The body takes every byte after the two header fields, so an input of exactly 4
            // bytes yields an empty body.
            byte[] body = new byte[fromStream.Length - fromStream.Position];
            fromStream.Read(body, body.Length);

            return new Datagram(category, type, body);
        }
    }
}
