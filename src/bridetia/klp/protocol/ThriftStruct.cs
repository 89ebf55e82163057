/*
 * Encodes and decodes protocol messages with Thrift by reflection. A subclass declares
 * FieldAttribute-tagged properties whose accessors call Get and Set, which keep values in a
 * per-instance dictionary keyed by property name. Table builds an id-sorted field list once per
 * subclass, with the wire type WireType derives from each .NET type. Write emits only fields
 * present in the dictionary, and Read matches incoming fields by id and wire type to fill it. Both
 * recurse through WriteValue and ReadValue for lists, maps and nested structs.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Thrift.Protocol;

namespace bridetia.klp.protocol
{
	/// <summary>
	/// Thrift field id of a protocol struct property. The KLP IDL is not in the tree, so the ids (and the
	/// enum numbers of this namespace) are chosen once here; the stand-in server uses these same classes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class FieldAttribute : Attribute
	{
		public FieldAttribute(short id) { this.ID = id; }

		/// <summary>
		/// The id must be unique within a class, because Read looks fields up by this id alone and
		/// Array.Find fills only the first property holding it.
		/// </summary>
		public short ID { get; private set; }
	}

	/// <summary>
	/// Table-driven Thrift struct: the [Field] properties of the subclass are its fields. A field is written
	/// only once it has been set (Thrift's isset), in id order; unknown or mistyped fields are skipped on read.
	/// </summary>
	public abstract class ThriftStruct : TBase
	{
		/// <summary>
		/// One row of a class's table. Name is the property name, which is also the key Get and Set
		/// use in values.
		/// </summary>
		private sealed class FieldEntry
		{
			public short ID;
			public string Name;
			public Type ValueType;
			public TType WireType;
		}

		/// <summary>
		/// Shared by all instances and threads. GetOrAdd may run the builder twice under
		/// contention, but both runs give equal tables.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, FieldEntry[]> tables = new ConcurrentDictionary<Type, FieldEntry[]>();

		/// <summary>
		/// A missing key is what marks a field unset, and Write then omits it. A field set to 0 or
		/// false still has a key and is written.
		/// </summary>
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// CallerMemberName supplies the calling property's name, so a call from an accessor uses
		/// the same key as Set and the table. An unset field yields default(T), e.g. 0 for
		/// Request_key, and does not become set.
		/// </summary>
		protected T Get<T>([CallerMemberName] string name = null)
		{
			object value;
			return this.values.TryGetValue(name, out value) ? (T)value : default(T);
		}

		/// <summary>
		/// Storing null still makes IsSet true, though Write skips the field.
		/// </summary>
		protected void Set<T>(T value, [CallerMemberName] string name = null)
		{
			this.values[name] = value;
		}

		/// <summary>
		/// True once the named field has been assigned or read.
		/// </summary>
		public bool IsSet(string name)
		{
			return this.values.ContainsKey(name);
		}

		public void Write(TProtocol oprot)
		{
			// The struct name is the runtime class name. Field names are the property names
			// lowercased, so Request_key becomes request_key.
			oprot.WriteStructBegin(new TStruct(this.GetType().Name));
			foreach (FieldEntry entry in Table(this.GetType()))
			{
				object value;
				if (!this.values.TryGetValue(entry.Name, out value) || value == null)
					continue;
				oprot.WriteFieldBegin(new TField(entry.Name.ToLowerInvariant(), entry.WireType, entry.ID));
				WriteValue(oprot, entry.ValueType, value);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public void Read(TProtocol iprot)
		{
			FieldEntry[] table = Table(this.GetType());
			iprot.ReadStructBegin();
			while (true)
			{
				TField field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop)
					break;
				FieldEntry entry = Array.Find(table, e => e.ID == field.ID);
				// A field with an unknown id, or with a wire type other than the property's, is
				// skipped. This keeps the stream aligned and leaves the property as it was. A
				// field sent twice keeps the last value.
				if (entry != null && entry.WireType == field.Type)
					this.values[entry.Name] = ReadValue(iprot, entry.ValueType);
				else
					TProtocolUtil.Skip(iprot, field.Type);
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Takes public instance properties with FieldAttribute, inherited ones included, and sorts
		/// them by id. Write therefore emits fields in ascending id order whatever order they are
		/// declared in. A property type that WireType can't map throws NotSupportedException on the
		/// first Read or Write of the class.
		/// </summary>
		private static FieldEntry[] Table(Type type)
		{
			return tables.GetOrAdd(type, t =>
			{
				List<FieldEntry> entries = new List<FieldEntry>();
				foreach (PropertyInfo property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					FieldAttribute attribute = property.GetCustomAttribute<FieldAttribute>();
					if (attribute == null)
						continue;
					entries.Add(new FieldEntry { ID = attribute.ID, Name = property.Name, ValueType = property.PropertyType, WireType = WireType(property.PropertyType) });
				}
				entries.Sort((a, b) => a.ID.CompareTo(b.ID));
				return entries.ToArray();
			});
		}

		/// <summary>
		/// The tests run in order, so enums of any underlying type go as I32 and byte[] goes as
		/// binary String. Only the exact List&lt;&gt; and Dictionary&lt;,&gt; types count as
		/// containers; other collections, arrays, float and nullable types throw.
		/// </summary>
		private static TType WireType(Type type)
		{
			if (type == typeof(bool)) return TType.Bool;
			if (type == typeof(short)) return TType.I16;
			if (type == typeof(int) || type.IsEnum) return TType.I32;
			if (type == typeof(long)) return TType.I64;
			if (type == typeof(double)) return TType.Double;
			if (type == typeof(string) || type == typeof(byte[])) return TType.String;
			if (typeof(TBase).IsAssignableFrom(type)) return TType.Struct;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return TType.List;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return TType.Map;
			throw new NotSupportedException("No Thrift type for " + type);
		}

		private static void WriteValue(TProtocol oprot, Type type, object value)
		{
			switch (WireType(type))
			{
				case TType.Bool: oprot.WriteBool((bool)value); break;
				// The I16 and I64 casts unbox, so the boxed value must be exactly short or long,
				// which Set stores for such a property.
				case TType.I16: oprot.WriteI16((short)value); break;
				case TType.I32: oprot.WriteI32(Convert.ToInt32(value)); break;
				case TType.I64: oprot.WriteI64((long)value); break;
				case TType.Double: oprot.WriteDouble((double)value); break;
				case TType.String:
					if (type == typeof(string))
						oprot.WriteString((string)value);
					else
						oprot.WriteBinary((byte[])value);
					break;
				case TType.Struct: ((TBase)value).Write(oprot); break;
				case TType.List:
				{
					Type element = type.GetGenericArguments()[0];
					IList list = (IList)value;
					// Elements are written without the null check that top-level fields get, so a
					// null element is not skipped.
					oprot.WriteListBegin(new TList(WireType(element), list.Count));
					foreach (object item in list)
						WriteValue(oprot, element, item);
					oprot.WriteListEnd();
					break;
				}
				case TType.Map:
				{
					Type[] arguments = type.GetGenericArguments();
					IDictionary map = (IDictionary)value;
					oprot.WriteMapBegin(new TMap(WireType(arguments[0]), WireType(arguments[1]), map.Count));
					foreach (DictionaryEntry pair in map)
					{
						WriteValue(oprot, arguments[0], pair.Key);
						WriteValue(oprot, arguments[1], pair.Value);
					}
					oprot.WriteMapEnd();
					break;
				}
			}
		}

		private static object ReadValue(TProtocol iprot, Type type)
		{
			switch (WireType(type))
			{
				case TType.Bool: return iprot.ReadBool();
				case TType.I16: return iprot.ReadI16();
				case TType.I32:
					int number = iprot.ReadI32();
					// Enum.ToObject accepts any number, including one that no enum member names.
					return type.IsEnum ? Enum.ToObject(type, number) : (object)number;
				case TType.I64: return iprot.ReadI64();
				case TType.Double: return iprot.ReadDouble();
				case TType.String:
					if (type == typeof(string))
						return iprot.ReadString();
					return iprot.ReadBinary();
				case TType.Struct:
				{
					// Every TBase field type needs a public parameterless constructor for this
					// call.
					TBase value = (TBase)Activator.CreateInstance(type);
					value.Read(iprot);
					return value;
				}
				case TType.List:
				{
					Type element = type.GetGenericArguments()[0];
					IList list = (IList)Activator.CreateInstance(type);
					TList header = iprot.ReadListBegin();
					// The element type announced in the header is not compared with the declared
					// one. Exactly header.Count elements are decoded as the declared type.
					for (int i = 0; i < header.Count; i++)
						list.Add(ReadValue(iprot, element));
					iprot.ReadListEnd();
					return list;
				}
				default:
				{
					Type[] arguments = type.GetGenericArguments();
					IDictionary map = (IDictionary)Activator.CreateInstance(type);
					TMap header = iprot.ReadMapBegin();
					for (int i = 0; i < header.Count; i++)
					{
						object key = ReadValue(iprot, arguments[0]);
						map[key] = ReadValue(iprot, arguments[1]);
					}
					iprot.ReadMapEnd();
					return map;
				}
			}
		}
	}
}
