// Stand-in for the Unity engine: SystemInfo, QualitySettings, Caching, AssetBundle, the legacy Network.player,
// JsonUtility (field rules of the engine's serializer, over Newtonsoft.Json), and plain text/UI objects.
#pragma warning disable SYSLIB0050 // the engine's serializer skips [NonSerialized] fields
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public sealed partial class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";
		// A stable id for this machine and user (a hash of machine and user names).
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
					return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + System.Environment.UserName))).Replace("-", "").ToLowerInvariant();
			}
		}
		/// <summary>
		/// deviceModel, graphicsMemorySize, graphicsDeviceName, maxTextureSize and
		/// supportsVibration are fixed values here, where Unity reports the actual device.
		/// </summary>
		public static string deviceModel { get { return "Desktop"; } }
		public static string deviceName { get { return System.Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int processorCount { get { return System.Environment.ProcessorCount; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int maxTextureSize { get { return 8192; } }
		public static bool supportsVibration { get { return false; } }
	}

	public sealed partial class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static int masterTextureLimit { get; set; }
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// Both overloads only store the index, and applyExpensiveChanges is ignored. Unity also
		/// applies the settings of that quality level.
		/// </summary>
		public static void SetQualityLevel(int index) { level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		static int level;
	}

	public sealed partial class Caching
	{
		static readonly HashSet<string> cached = new HashSet<string>();
		public static bool ready { get { return true; } }
		public static bool enabled { get; set; } = true;
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static bool IsVersionCached(string url, int version) { lock (cached) return cached.Contains(url + "#" + version); }
		internal static void MarkCached(string url, int version) { lock (cached) cached.Add(url + "#" + version); }
		public static bool ClearCache() { lock (cached) cached.Clear(); return true; }
		public static bool CleanCache() { return ClearCache(); }
	}

	public partial class AssetBundle : Object
	{
		public bool isStreamedSceneAssetBundle { get; set; }
		public Object mainAsset { get; set; }
		public void Unload(bool unloadAllLoadedObjects) { Object.DestroyImmediate(this); }
		/// <summary>
		/// The bundle is always empty here: there are no names, Contains is false and every
		/// LoadAsset gives null. Unity returns the bundle's contents.
		/// </summary>
		public string[] GetAllAssetNames() { return new string[0]; }
		public string[] GetAllScenePaths() { return new string[0]; }
		public bool Contains(string name) { return false; }
		public Object LoadAsset(string name) { return null; }
		public Object LoadAsset(string name, Type type) { return null; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
	}

	// The legacy networking API's player address (this machine).
	public sealed partial class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
	public partial struct NetworkPlayer
	{
		public string ipAddress
		{
			get
			{
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
					if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
						foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
							if (a.Address.AddressFamily == AddressFamily.InterNetwork) return a.Address.ToString();
				return IPAddress.Loopback.ToString();
			}
		}
		public string externalIP { get { return this.ipAddress; } }
		public int port { get { return 0; } }
		public override string ToString() { return "0"; }
	}

	public static partial class JsonUtility
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new EngineFieldResolver(), ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings); }
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, Settings); }
		public static object FromJson(string json, Type type) { return JsonConvert.DeserializeObject(json, type, Settings); }
		public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, Settings); }
	}

	// The engine serializer's field rules: public fields and [SerializeField] fields, no properties.
	sealed class EngineFieldResolver : DefaultContractResolver
	{
		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			List<MemberInfo> list = new List<MemberInfo>();
			for (Type t = objectType; t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
			return list;
		}
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			p.Writable = true; p.Readable = true;
			return p;
		}
	}

	public partial class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
	}
	public partial class Canvas : Behaviour
	{
		/// <summary>
		/// ForceUpdateCanvases is empty here, whereas Unity updates the layout of all canvases.
		/// </summary>
		public static void ForceUpdateCanvases() { }
		public int sortingOrder { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public Camera worldCamera { get; set; }
	}
	public partial class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
	public partial class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}
}
