using System;
using System.IO;

namespace ELTATEC
{
    /// <summary>
    /// Wraps a MemoryStream. Integers are converted through BytesConversion when written and read.
    /// Raw byte arrays pass through in the order given.
    /// </summary>
    public class NetOrderStream
    {
        private MemoryStream stream;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetOrderStream"/> class.
        /// </summary>
        public NetOrderStream()
        {
            // Growable stream for building outgoing data; Length starts at 0 and grows as writes
            // advance Position.
            this.stream = new MemoryStream();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetOrderStream"/> class with a byte array.
        /// </summary>
        /// <param name="bytes">The initial buffer.</param>
        public NetOrderStream(byte[] bytes) : this(bytes, bytes.Length) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetOrderStream"/> class with a byte array.
        /// </summary>
        /// <param name="bytes">The initial buffer.</param>
        /// <param name="length">The length of stream.</param>
        public NetOrderStream(byte[] bytes, int length)
        {
            // MemoryStream wraps this array rather than copying it, and the stream cannot grow.
            // Writing past length throws NotSupportedException, and GetBuffer throws
            // UnauthorizedAccessException.
            this.stream = new MemoryStream(bytes, 0, length);
        }

        /// <summary>
        /// Gets the length of the stream.
        /// </summary>
        public long Length
        {
            get { return this.stream.Length; }
        }

        /// <summary>
        /// Gets or sets the position of the stream.
        /// </summary>
        public long Position
        {
            get { return this.stream.Position; }
            set { this.stream.Position = value; }
        }

        /// <summary>
        /// Gets the byte array.
        /// </summary>
        /// <returns>The buffer in the stream.</returns>
        public byte[] GetBuffer()
        {
            // The returned array can be longer than Length on a growable stream; only the first
            // Length bytes are data.
            return this.stream.GetBuffer();
        }

        /// <summary>
        /// Converts the stream to a byte array.
        /// </summary>
        /// <returns>The contents of the stream as a byte array.</returns>
        public byte[] ToArray()
        {
            // Copies exactly Length bytes, whatever the current Position is.
            return this.stream.ToArray();
        }

        /// <summary>
        /// Writes a 16-bit short in host order.
        /// </summary>
        /// <param name="value">A 16-bit short in host order.</param>
        public void Write(short value)
        {
            byte[] converted = BytesConversion.GetNetworkBytes(value);

            // Writes at the current Position and advances it by converted.Length.
            this.Write(converted, converted.Length);
        }

        /// <summary>
        /// Writes a 32-bit int in host order.
        /// </summary>
        /// <param name="value">A 32-bit int in host order.</param>
        public void Write(int value)
        {
            byte[] converted = BytesConversion.GetNetworkBytes(value);

            this.Write(converted, converted.Length);
        }

        /// <summary>
        /// Wirtes a bytes in network order.
        /// </summary>
        /// <param name="bytes">Buffer to write in the stream.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        public void Write(byte[] bytes, int count)
        {
            // Always copies from offset 0 of bytes.
            this.stream.Write(bytes, 0, count);
        }

        /// <summary>
        /// Reads a specified position a byte in the stream in a 16-bit integer as
        /// a network order to a host order.
        /// </summary>
        /// <returns>A 16-bit integer in host order.</returns>
        public short ReadInt16()
        {
            byte[] bytes = new byte[2];

            // With fewer than 2 bytes left, the missing bytes of the array stay 0 and Position
            // stops at the end.
            this.stream.Read(bytes, 0, bytes.Length);

            return BytesConversion.GetHostInt16(bytes);
        }

        /// <summary>
        /// Reads a specified position a byte in the stream in a 32-bit integer as
        /// a network order to the host order.
        /// </summary>
        /// <returns>A 32-bit integer in host order.</returns>
        public int ReadInt32()
        {
            byte[] bytes = new byte[4];

            // Same as ReadInt16: a short read leaves the remaining bytes of the 4-byte array at 0.
            this.stream.Read(bytes, 0, bytes.Length);

            return BytesConversion.GetHostInt32(bytes);
        }

        /// <summary>
        /// Reads a specified position bytes in a network order to vhe host process.
        /// </summary>
        /// <param name="buffer">The buffer to read in the stream.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <returns>The number of bytes read in the stream.</returns>
        public int Read(byte[] buffer, int count)
        {
            // Returns the count actually read, which is below count near the end and 0 at the end.
            return this.stream.Read(buffer, 0, count);
        }
    }
}
