// Stand-in for Apache Thrift's C# library (old synchronous API): wire type codes and the field/struct/container headers.
namespace Thrift.Protocol
{
	public enum TType : byte
	{
		Stop = 0, Void = 1, Bool = 2, Byte = 3, Double = 4, I16 = 6, I32 = 8, I64 = 10,
		String = 11, Struct = 12, Map = 13, Set = 14, List = 15
	}

	public struct TField
	{
		public TField(string name, TType type, short id) { this.Name = name; this.Type = type; this.ID = id; }
		public string Name { get; set; }
		public TType Type { get; set; }
		public short ID { get; set; }
	}

	public struct TStruct
	{
		public TStruct(string name) { this.Name = name; }
		public string Name { get; set; }
	}

	public struct TList
	{
		public TList(TType elementType, int count) { this.ElementType = elementType; this.Count = count; }
		public TType ElementType { get; set; }
		public int Count { get; set; }
	}

	public struct TSet
	{
		public TSet(TType elementType, int count) { this.ElementType = elementType; this.Count = count; }
		public TType ElementType { get; set; }
		public int Count { get; set; }
	}

	public struct TMap
	{
		public TMap(TType keyType, TType valueType, int count) { this.KeyType = keyType; this.ValueType = valueType; this.Count = count; }
		public TType KeyType { get; set; }
		public TType ValueType { get; set; }
		public int Count { get; set; }
	}
}
