// Stand-in for the game server: the frame of a room-contents message (GameNetwork's format):
// int32 BE group, int32 BE tag, then int64 BE values or a Thrift binary struct.
using System;
using System.IO;
using EVDALIX.ELTATEC;
using Thrift.Protocol;
using Thrift.Transport;

namespace StandIn.Rooms
{
	public class RoomFrame
	{
		public readonly GameAdlGroupID Group;
		public readonly uint Tag;
		readonly MemoryStream stream;

		public RoomFrame(byte[] contents)
		{
			this.stream = new MemoryStream(contents);
			this.Group = (GameAdlGroupID)this.ReadInt(4);
			this.Tag = (uint)this.ReadInt(4);
		}

		long ReadInt(int size)
		{
			long value = 0;
			for (int i = 0; i < size; i++)
			{
				int b = this.stream.ReadByte();
				if (b < 0) throw new EndOfStreamException();
				value = (value << 8) | (uint)b;
			}
			return size == 4 ? (int)value : value;
		}

		/// <summary>The next int64 value, or fallback when the frame has no more.</summary>
		public long Long(long fallback = 0)
		{
			return this.stream.Length - this.stream.Position >= 8 ? this.ReadInt(8) : fallback;
		}

		public T Struct<T>() where T : TBase, new()
		{
			T msg = new T();
			msg.Read(new TBinaryProtocol(new TStreamTransport(this.stream, null)));
			return msg;
		}

		static void Write(MemoryStream s, long value, int size)
		{
			for (int i = size - 1; i >= 0; i--) s.WriteByte((byte)(value >> (8 * i)));
		}

		public static byte[] Make(GameAdlGroupID group, uint tag, TBase msg)
		{
			using (MemoryStream s = new MemoryStream())
			{
				Write(s, (int)group, 4);
				Write(s, tag, 4);
				msg.Write(new TBinaryProtocol(new TStreamTransport(null, s)));
				return s.ToArray();
			}
		}

		public static byte[] Make(GameAdlGroupID group, uint tag, params long[] values)
		{
			using (MemoryStream s = new MemoryStream())
			{
				Write(s, (int)group, 4);
				Write(s, tag, 4);
				foreach (long v in values) Write(s, v, 8);
				return s.ToArray();
			}
		}
	}
}
