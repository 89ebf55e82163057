// Stand-in for the Android player's Java side: com.unity3d.player.UnityPlayer (currentActivity, UnitySendMessage) and
// the activity it hands out (android.app.Activity: getSystemService by service name, the device id).
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace AndroidNative
{
	[JavaClass("com.unity3d.player.UnityPlayer")]
	public class UnityPlayer
	{
		static readonly Activity activity = new Activity();

		public static Activity currentActivity { get { return activity; } }

		/// <summary>Delivers a message to a GameObject by name on the main thread, at the next frame.</summary>
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			AndroidJavaRegistry.UnitySendMessage(gameObjectName, methodName, message);
		}
	}

	[JavaClass("android.app.Activity")]
	public class Activity
	{
		/// <summary>System service name → Java class of the stand-in that serves it (added by the device stand-ins).</summary>
		public static readonly System.Collections.Generic.Dictionary<string, string> SystemServices = new System.Collections.Generic.Dictionary<string, string>
		{
			{ "vibrator", "android.os.Vibrator" },
		};

		public object getSystemService(string name)
		{
			string javaClass;
			if (!SystemServices.TryGetValue(name, out javaClass)) return null;
			try { return new AndroidJavaObject(javaClass).Target; }
			catch (AndroidJavaException) { return null; }
		}

		/// <summary>
		/// The device id: the ANDROID_ID-like value that platform SDKs key a guest account on. Taken from the
		/// UNITY_DEVICE_ID environment variable when set, else made from this machine's and user's names.
		/// </summary>
		public static string DeviceId
		{
			get
			{
				string id = System.Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
				if (!string.IsNullOrEmpty(id)) return id;
				byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + System.Environment.UserName));
				return Convert.ToHexString(h, 0, 8).ToLowerInvariant();
			}
		}
	}

	[JavaClass("java.util.HashMap")]
	public class HashMap : System.Collections.Generic.Dictionary<object, object>
	{
		public object put(object key, object value)
		{
			object prev;
			this.TryGetValue(key, out prev);
			this[key] = value;
			return prev;
		}

		public object get(object key)
		{
			object v;
			return this.TryGetValue(key, out v) ? v : null;
		}

		public int size() { return this.Count; }
	}
}
