// Stand-in for Apache Thrift's C# library (old synchronous API): the binary protocol (big-endian, struct fields only).
using System;
using Thrift.Transport;

namespace Thrift.Protocol
{
	public class TBinaryProtocol : TProtocol
	{
		private readonly byte[] buf = new byte[8];

		/// <summary>
		/// Apache Thrift's TBinaryProtocol also has a constructor that takes strictRead and
		/// strictWrite, which govern the version header on messages; this stub has no message
		/// calls, so it takes only the transport.
		/// </summary>
		public TBinaryProtocol(TTransport trans) : base(trans) { }

		public override void WriteStructBegin(TStruct struc) { }
		public override void WriteStructEnd() { }
		public override void WriteFieldBegin(TField field) { this.WriteByte((sbyte)field.Type); this.WriteI16(field.ID); }
		public override void WriteFieldEnd() { }
		public override void WriteFieldStop() { this.WriteByte((sbyte)TType.Stop); }
		public override void WriteListBegin(TList list) { this.WriteByte((sbyte)list.ElementType); this.WriteI32(list.Count); }
		public override void WriteListEnd() { }
		public override void WriteSetBegin(TSet set) { this.WriteByte((sbyte)set.ElementType); this.WriteI32(set.Count); }
		public override void WriteSetEnd() { }
		public override void WriteMapBegin(TMap map) { this.WriteByte((sbyte)map.KeyType); this.WriteByte((sbyte)map.ValueType); this.WriteI32(map.Count); }
		public override void WriteMapEnd() { }
		public override void WriteBool(bool b) { this.WriteByte(b ? (sbyte)1 : (sbyte)0); }
		public override void WriteByte(sbyte b) { this.buf[0] = (byte)b; this.trans.Write(this.buf, 0, 1); }
		public override void WriteI16(short i16) { this.WriteBigEndian(i16, 2); }
		public override void WriteI32(int i32) { this.WriteBigEndian(i32, 4); }
		public override void WriteI64(long i64) { this.WriteBigEndian(i64, 8); }
		public override void WriteDouble(double d) { this.WriteI64(BitConverter.DoubleToInt64Bits(d)); }
		public override void WriteBinary(byte[] b) { this.WriteI32(b.Length); this.trans.Write(b, 0, b.Length); }

		public override TStruct ReadStructBegin() { return new TStruct(); }
		public override void ReadStructEnd() { }
		public override TField ReadFieldBegin()
		{
			TField field = new TField();
			field.Type = (TType)this.ReadByte();
			if (field.Type != TType.Stop)
				field.ID = this.ReadI16();
			return field;
		}
		public override void ReadFieldEnd() { }
		public override TList ReadListBegin() { TType t = (TType)this.ReadByte(); return new TList(t, this.ReadI32()); }
		public override void ReadListEnd() { }
		public override TSet ReadSetBegin() { TType t = (TType)this.ReadByte(); return new TSet(t, this.ReadI32()); }
		public override void ReadSetEnd() { }
		public override TMap ReadMapBegin() { TType k = (TType)this.ReadByte(); TType v = (TType)this.ReadByte(); return new TMap(k, v, this.ReadI32()); }
		public override void ReadMapEnd() { }
		public override bool ReadBool() { return this.ReadByte() == 1; }
		public override sbyte ReadByte() { this.trans.ReadAll(this.buf, 0, 1); return (sbyte)this.buf[0]; }
		public override short ReadI16() { return (short)this.ReadBigEndian(2); }
		public override int ReadI32() { return (int)this.ReadBigEndian(4); }
		public override long ReadI64() { return this.ReadBigEndian(8); }
		public override double ReadDouble() { return BitConverter.Int64BitsToDouble(this.ReadI64()); }
		public override byte[] ReadBinary()
		{
			int size = this.ReadI32();
			if (size < 0)
				throw new TException("Negative length: " + size);
			byte[] b = new byte[size];
			this.trans.ReadAll(b, 0, size);
			return b;
		}

		private void WriteBigEndian(long value, int size)
		{
			for (int i = size - 1; i >= 0; i--, value >>= 8)
				this.buf[i] = (byte)value;
			this.trans.Write(this.buf, 0, size);
		}

		private long ReadBigEndian(int size)
		{
			this.trans.ReadAll(this.buf, 0, size);
			long value = (sbyte)this.buf[0];
			for (int i = 1; i < size; i++)
				value = (value << 8) | this.buf[i];
			return value;
		}
	}
}
