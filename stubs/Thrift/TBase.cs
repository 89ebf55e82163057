// Stand-in for Apache Thrift's C# library (old synchronous API): the TBase interface of generated structs.
namespace Thrift.Protocol
{
	public interface TBase
	{
		void Read(TProtocol iprot);
		void Write(TProtocol oprot);
	}
}
