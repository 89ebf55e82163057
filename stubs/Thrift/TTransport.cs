// Stand-in for Apache Thrift's C# library (old synchronous API): transports; TStreamTransport reads and writes plain streams.
using System.IO;

namespace Thrift.Transport
{
	public abstract class TTransport
	{
		public abstract int Read(byte[] buf, int off, int len);
		public abstract void Write(byte[] buf, int off, int len);

		public int ReadAll(byte[] buf, int off, int len)
		{
			int got = 0;
			while (got < len)
			{
				int ret = this.Read(buf, off + got, len - got);
				if (ret <= 0)
					throw new TException("Cannot read, remote side has closed");
				got += ret;
			}
			return got;
		}
	}

	public class TStreamTransport : TTransport
	{
		protected Stream inputStream;
		protected Stream outputStream;

		public TStreamTransport(Stream inputStream, Stream outputStream)
		{
			this.inputStream = inputStream;
			this.outputStream = outputStream;
		}

		public override int Read(byte[] buf, int off, int len)
		{
			if (this.inputStream == null)
				throw new TException("Cannot read from null inputstream");
			return this.inputStream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			if (this.outputStream == null)
				throw new TException("Cannot write to null outputstream");
			this.outputStream.Write(buf, off, len);
		}
	}
}
