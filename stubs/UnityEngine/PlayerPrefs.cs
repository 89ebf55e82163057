// Stand-in for the Unity engine: UnityEngine.PlayerPrefs kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public partial class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

	public partial class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, string> values;   // value with a type mark: "i:", "f:" or "s:"
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>() : new Dictionary<string, string>();
					loadedFrom = path;
				}
				return values;
			}
		}

		/// <summary>
		/// Each change writes the whole file at once, while Unity keeps changes in memory until
		/// Save or a normal quit.
		/// </summary>
		static void Put(string key, string v) { lock (gate) { Values[key] = v; Write(); } }
		static string Get(string key, char mark)
		{
			lock (gate) return Values.TryGetValue(key, out string v) && v.Length >= 2 && v[0] == mark ? v.Substring(2) : null;
		}
		static void Write() { File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values, Formatting.Indented)); }

		public static void SetInt(string key, int value) { Put(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Put(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Put(key, "s:" + (value ?? "")); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { lock (gate) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (gate) { if (Values.Remove(key)) Write(); } }
		public static void DeleteAll() { lock (gate) { Values.Clear(); Write(); } }
		public static void Save() { lock (gate) { Dictionary<string, string> v = Values; Write(); } }
	}
}
