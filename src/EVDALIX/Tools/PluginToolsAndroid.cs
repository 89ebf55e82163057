/*
 * Calls static methods on a native Java helper class through a lazily created AndroidJavaClass,
 * and returns a fixed fallback whenever that class is unavailable: an empty string, false, 1.0f,
 * 0, "unknown", or {"ERROR", ""}. It also opens an offerwall through a second Java class. Each
 * offerwall call stores a C# callback under a fresh GUID-based key, and OnShowOfferwall receives
 * that key back, removes the entry and runs the callback.
 */
using EVDALIX.DataPool;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EVDALIX.Tools
{
	public class PluginToolsAndroid : SingletonMonoBehaviour<PluginToolsAndroid>
	{
		const string PluginClassName = "com.evsavo.games.casino.plugins.misc.PluginUtil";
		const string OfferWallClassName = "com.evsavo.games.npsofferwall.NPSOfferwall";

		/// <summary>
		/// This stays null off Android and also when construction throws. In both cases every
		/// wrapper below takes its fallback branch.
		/// </summary>
		private AndroidJavaClass pluginClass = null;
        /// <summary>
        /// Holds pending offerwall callbacks, keyed by the string passed to the Java open call.
        /// </summary>
        private Dictionary<string, Action> callbacks = new Dictionary<string, Action>();


		/// <summary>
		/// Creates the Java class on first access, and only on Android. An exception is swallowed
		/// and the field stays null, so the next access tries again.
		/// </summary>
		public AndroidJavaClass PluginObject
		{
			get
			{
				try
				{
					if (pluginClass == null)
					{
						switch (Application.platform)
						{
							case RuntimePlatform.Android:
							{
								pluginClass = new AndroidJavaClass(PluginClassName);
								if (pluginClass == null)
								{
									return null;
								}
								break;
							}
						}
					}
				}
				catch(System.Exception)
				{

				}

				return pluginClass;
			}
		}


		public string GetDefaultMarketEmail()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<string>("GetDefaultMarketEmail");
			}

			return string.Empty;
		}

		public string GetExecParam(string key)
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<string>("GetExecParam", key);
			}

			return string.Empty;
		}

		public string GetOpenURL()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<string>("GetOpenURL");
			}

			return string.Empty;
		}


		/// <summary>
		/// The result falls back to "unknown" both when the plugin is missing and when the native
		/// call returns null or empty.
		/// </summary>
		public string GetDeviceName()
		{
			string str = string.Empty;

			if (PluginObject != null)
			{
				str = PluginObject.CallStatic<string>("GetDeviceName");
			}

			if (string.IsNullOrEmpty(str))
			{
				str = "unknown";
			}

			return str;
		}

		public string GetDeviceLanguage()
		{
			if (PluginObject == null)
			{
				return string.Empty;
			}

			// Reads the JVM default locale directly through java.util.Locale, not through the
			// plugin. The plugin check above only decides whether this is attempted.
			var jc = new AndroidJavaClass("java.util.Locale");
			var defLocale = jc.CallStatic<AndroidJavaObject>("getDefault");

			var language = defLocale.Call<string>("toString");

			if (string.IsNullOrEmpty(language))
			{
				return string.Empty;
			}

			return language;
		}


		/// <summary>
		/// Splits the native string at its first space. Everything before the space goes in slot 0,
		/// and the rest, with all double quotes removed, goes in slot 1. For example, abc "x y"
		/// gives ["abc", "x y"]. With no space, the whole string goes in slot 0 and slot 1 stays
		/// empty.
		/// </summary>
		public string[] GetCarrierIdentifier()
		{
			var identifiers = new string[] { "ERROR", string.Empty };

			if (PluginObject == null)
			{
				return identifiers;
			}

			string operators = PluginObject.CallStatic<string>("GetCarrierIdentifier");

			var firstSpaceIndex = operators.IndexOf(' ');
			if (firstSpaceIndex == -1)
			{
				identifiers[0] = operators;
			}
			else
			{
				identifiers[0] = operators.Substring(0, firstSpaceIndex);
				identifiers[1] = operators.Substring(firstSpaceIndex + 1).Replace("\"", string.Empty);
			}

			return identifiers;
		}


		public bool IsRooting()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<bool>("isRooting");
			}

			return false;
		}


		public float GetDIPS()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<float>("GetDIPS");
			}

			// A scale of 1.0 is returned when the plugin is unavailable.
			return 1.0f;
		}

		public string GetVersionName()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<string>("GetVersionName");
			}

			return string.Empty;
		}


		public string GetBundleID()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<string>("GetBundleID");
			}

			return string.Empty;
		}

		public int GetVersionCode()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<int>("GetVersionCode");
			}

			return 0;
		}


		public string GetPushData()
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<string>("GetPushData");
			}

			return string.Empty;
		}

		public void ClearPushData()
		{
			if (PluginObject != null)
			{
				PluginObject.CallStatic("ClearPushData");
			}
		}

		public bool DeveloperSiteGoogle(string url)
		{
			if (PluginObject != null)
			{
				return PluginObject.CallStatic<bool>("shopDeveloperSiteGoogle", url);
			}

			return false;
		}


        public void OpenOfferWall(string parameters, Action callback)
        {
            using (var offerwallClass = new AndroidJavaClass(OfferWallClassName))
            {
                // A new GUID per call keeps each key distinct, so the dictionary Add below does
                // not meet a duplicate key.
                var key = "AndroidPlugin." + GenerateUUID();
                // open(String key, String param, String gameId, String gameOject, String callbackName);
                offerwallClass.CallStatic("open", key, parameters, MyInfo.Instance.GSN.ToString(), name, "OnShowOfferwall");

                // 콜백 저장
                callbacks.Add(key, callback);
            }
        }
        /// <summary>
        /// Expects one of the keys created in OpenOfferWall. An unknown key does nothing. The entry
        /// is removed before the callback runs, so a second report for the same key is ignored. An
        /// entry holding a null callback is never removed.
        /// </summary>
        internal void OnShowOfferwall(string key)
        {
            Action act = null;
            if (callbacks.TryGetValue(key, out act))
            {
                // callback이 있으면
                if (act != null)
                {
                    // 임의로 지운다
                    var removed = callbacks.Remove(key);
                    act();
                }
            }
        }
		public static string GenerateUUID()
		{
			return Guid.NewGuid().ToString();
		}

		public void Log(string msg)
        {
            if (PluginObject != null)
            {
                PluginObject.CallStatic("Log", msg);
            }
        }
    }
}
