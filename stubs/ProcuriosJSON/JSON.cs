// Stand-in for Procurios.Public.JSON (the public JSON decoder): JsonDecode(string) gives Hashtable for objects,
// ArrayList for arrays, double for numbers, then bool, string or null; text that is not JSON gives null.
using System.Collections;
using System.Collections.Generic;

namespace Procurios.Public
{
	public class JSON
	{
		public static object JsonDecode(string json)
		{
			return Convert(global::MiniJSON.Json.Deserialize(json));
		}

		static object Convert(object value)
		{
			switch (value)
			{
				case Dictionary<string, object> dict:
					var table = new Hashtable();
					foreach (var pair in dict)
						table[pair.Key] = Convert(pair.Value);
					return table;
				case List<object> list:
					var array = new ArrayList();
					foreach (object item in list)
						array.Add(Convert(item));
					return array;
				case long l:
					return (double)l;
				default:
					return value;
			}
		}
	}
}
