// Stand-in for Apache Thrift's C# library (old synchronous API): the base exception; also declares the
// namespaces Thrift.Collections and Thrift.Server, which the project only names in using lines (a namespace
// reaches a referencing assembly only through a type in it, hence the empty internal markers).
namespace Thrift
{
	public class TException : System.Exception
	{
		public TException() { }
		public TException(string message) : base(message) { }
	}
}

namespace Thrift.Collections { internal static class NamespaceMarker { } }

namespace Thrift.Server { internal static class NamespaceMarker { } }
