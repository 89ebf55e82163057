/*
 * Exposes device and app information and a few native actions as static calls, each handled by the
 * PluginToolsAndroid singleton or, for the exec parameter and open URL, by PluginToolsEditor when
 * not running on Android. Methods without a platform switch always go to the Android singleton,
 * which returns a fixed fallback value when the native class is unavailable. Callers need no setup
 * order, because each singleton is reached through its Instance property.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using UnityEngine;


namespace EVDALIX.Tools
{
	public class PluginTools
	{
		public static string GetDefaultMarketEmail()
		{
			return PluginToolsAndroid.Instance.GetDefaultMarketEmail();
		}


		/// <summary>
		/// On Android the value comes from the native plugin. On every other platform it comes from
		/// the query string of the editor's configured open URL.
		/// </summary>
		public static string GetExecParam(string key)
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
				{
					return PluginToolsAndroid.Instance.GetExecParam(key);
				}
				default:
				{
					return PluginToolsEditor.Instance.GetExecParam(key);
				}
			}
		}

		public static string GetOpenURL()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
				{
					return PluginToolsAndroid.Instance.GetOpenURL();
				}
				default:
				{
					return PluginToolsEditor.Instance.GetOpenURL();
				}
			}
		}

		public static string GetDeviceName()
		{
			return PluginToolsAndroid.Instance.GetDeviceName();
		}

		public static string[] GetCarrierIdentifier()
		{
			return PluginToolsAndroid.Instance.GetCarrierIdentifier();
		}

		public static bool IsRooting()
		{
			return PluginToolsAndroid.Instance.IsRooting();
		}

		public static float GetDIPS()
		{
			return PluginToolsAndroid.Instance.GetDIPS();
		}

		public static string GetBundleVersion()
		{
			return PluginToolsAndroid.Instance.GetVersionName();
		}

		public static string GetBundleID()
		{
			return PluginToolsAndroid.Instance.GetBundleID();
		}

		public static int GetVersionCode()
		{
			return PluginToolsAndroid.Instance.GetVersionCode();
		}

		/// <summary>
		/// Off Android this reads Environment.Instance.Version rather than asking the plugin, which
		/// would return an empty string there.
		/// </summary>
		public static string GetAppVersion()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
				{
					return PluginToolsAndroid.Instance.GetVersionName();
				}
				default:
				{
					return Environment.Instance.Version;
				}
			}
		}

		public static void OpenOfferWall(string parameters, Action callback)
		{
			PluginToolsAndroid.Instance.OpenOfferWall(parameters, callback);
		}

		/// <summary>
		/// Reads the address from Unity's Network.player, not from the native plugin.
		/// </summary>
		public static string GetIPAddress()
		{
			return Network.player.ipAddress;
		}

		/// <summary>
		/// This only does something on Android. On other platforms the message is dropped.
		/// </summary>
		public static void Log(string msg)
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
				{
					PluginToolsAndroid.Instance.Log(msg);
					break;
				}
			}
		}
	}
}
