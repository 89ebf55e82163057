// Stand-in for what the platform SDK keeps on the device (com.selledor.unity3d.PPFacadeWrapper's shared preferences):
// push and policy settings, push topics and which members have signed in before, kept in a file under
// Application.persistentDataPath so they last from one run to the next.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SelleDorNative
{
	static class DeviceState
	{
		static readonly object gate = new object();
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "selledor_device.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					string path = FilePath;
					values = (File.Exists(path) ? MiniJSON.Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null) ?? new Dictionary<string, object>();
				}
				return values;
			}
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, MiniJSON.Json.Serialize(values));
		}

		public static bool Get(string name, bool otherwise)
		{
			lock (gate) return Values.TryGetValue(name, out object v) && v is bool b ? b : otherwise;
		}

		public static void Set(string name, bool value)
		{
			lock (gate) { Values[name] = value; Save(); }
		}

		/// <summary>True the first time a member signs in on this device.</summary>
		public static bool FirstSignIn(long memberId)
		{
			lock (gate)
			{
				List<object> members = Values.TryGetValue("members", out object v) ? v as List<object> : null;
				if (members == null) Values["members"] = members = new List<object>();
				if (members.Any(m => System.Convert.ToInt64(m) == memberId)) return false;
				members.Add(memberId);
				Save();
				return true;
			}
		}

		public static IEnumerable<string> Topics()
		{
			lock (gate) return (Values.TryGetValue("topics", out object v) ? v as List<object> : null)?.Select(t => (string)t).ToList() ?? new List<string>();
		}

		public static void Topic(string topic, bool subscribe)
		{
			lock (gate)
			{
				List<object> topics = Values.TryGetValue("topics", out object v) ? v as List<object> : null;
				if (topics == null) Values["topics"] = topics = new List<object>();
				topics.Remove(topic);
				if (subscribe) topics.Add(topic);
				Save();
			}
		}

		public static void Reset()
		{
			lock (gate) { values = new Dictionary<string, object>(); Save(); }
		}
	}
}
