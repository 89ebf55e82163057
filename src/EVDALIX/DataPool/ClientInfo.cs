/*
 * Supplies client and device facts for requests. These are fixed platform and session values, a
 * service type chosen by the PCS test flag, the device name and id, a language number from
 * localization, and a server clock kept as an offset from local time.
 */
using UnityEngine;
using System;

using EVDALIX.Tools;

namespace EVDALIX.DataPool
{
	public sealed class ClientInfo : BasePool<ClientInfo>
	{
		public enum Service
		{
			Unknown, QA, MOB, FB, TV, PCS
		}

		public enum Platform
		{
			I, G, P, F, W, U, S
		}

		public string			PlatformType	{
			get{ return Platform.G.ToString (); }	
		}
		public Service			ServiceType		{
			get{ 
				if(Environment.Instance.PCSTest) {
					return Service.PCS;
				}

				return Service.MOB;
			}	
		}
		
		/// <summary>
		/// Returns the text after the last '&amp;' of the open URL; for example, "a=1&amp;b=2"
		/// gives "b=2". With no '&amp;' the result is empty.
		/// </summary>
		public string			ReadyPassKey	{
			get {
				string url = PluginTools.GetOpenURL ();
				int pos = url.LastIndexOf("&");
				if(pos >= 0) {
					if( (pos+1) <= url.Length ) {
						return url.Substring(pos+1);
					}
				}
				return string.Empty;
			}
		}
		
		public string			DeviceInfo		{
			get {
				return PluginTools.GetDeviceName();
			}
		}
		public string			DeviceID		{
			get {
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

		public int				Language		{
			get {
				int languageIndex = 2;
				bool parse = Int32.TryParse(SingletonNetwork<LocalizationSystem>.Instance.Localize("Language.Number"), out languageIndex);
				return languageIndex;
			}
		}
		
		private TimeSpan serverTime = new TimeSpan ();
		public DateTime			ServerTime		{
			get	{
				return DateTime.Now.Add(serverTime);
			}
			set {
				// Only the difference from local time is stored. A value 10 seconds ahead makes
				// every later read return local now plus 10 seconds.
				serverTime = value - DateTime.Now;
			}
		}

		public string			AccessToken		{
			get;set;
		}
		
		public uint				SSN		{
			get {
				return 221u;
			}
		}
		
		public string			ExternalIP		{
			get {
				return UnityEngine.Network.player.externalIP;
			}
		}
	}
}
