/*
 * Downloads asset bundles by name and version through Unity's cache and keeps each loaded bundle
 * in a name-keyed table. Load starts the OnLoad coroutine for a new name; the coroutine reports
 * progress each frame and ends with one Succeeded, Canceled or Failed callback. Failed or canceled
 * entries are removed, so a later Load retries. Cancel, CancelAll, an app pause and a closed
 * connection only set a flag, which the coroutine checks each frame. OnDestroy disposes downloads
 * and unloads every bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX
{
	public sealed class AssetBundleSystem : BaseSystem<AssetBundleSystem>
	{
		// AssetBundle

		public class AssetBundleInfo
		{
			public string name;
			public string url;
			public int version;
			public WWW downloader;
			public AssetBundle bundle;
			/// <summary>
			/// Multicast: while the download runs, Load appends later callers for the same name
			/// here.
			/// </summary>
			public Action<State, float, AssetBundle> callback;
			public bool cancel;
		}

		// Private

		private Dictionary<string, AssetBundleInfo> assetBundles = new Dictionary<string, AssetBundleInfo>();

		// Construct & Destruct

		public AssetBundleSystem() : base()
		{
			// Do nothing.
		}

		// Public

		public enum State
		{
			Succeeded,
			Downloading,
			Canceled,
			Failed
		}

		public bool Stop(string name)
		{
			if (IsLoading(name))
			{
				AssetBundleInfo info;
				if (assetBundles.TryGetValue(name, out info))
				{
					// Every waiting callback is dropped before cancelling, so no Canceled notice
					// is delivered.
					info.callback = null;
					return Cancel(name);
				}
			}
			return false;
		}

		public bool Cancel(string name)
		{
			AssetBundleInfo info;
			if (IsLoading(name) && assetBundles.TryGetValue(name, out info))
			{
				info.cancel = true;
				return true;
			}
			return false;
		}

		public void CancelAll()
		{
			foreach (AssetBundleInfo info in assetBundles.Values)
			{
				info.cancel = true;
			}
		}

		public bool IsLoading(string name)
		{
			AssetBundleInfo info;
			// An entry counts as loading only while its downloader exists and no bundle is set.
			// During the wait for Caching.ready the downloader is still null, so IsLoading and
			// Cancel return false then.
			if (assetBundles.TryGetValue(name, out info) && info.downloader != null)
			{
				if (info.bundle == null)
				{
					return true;
				}
			}
			
			return false;
		}

		public AssetBundle Load(string name, int version, Action<State, float, AssetBundle> callback)
		{
			AssetBundleInfo info;
			// For an existing name the version argument is ignored. A finished bundle is returned
			// at once without calling callback; an unfinished one gets callback appended and
			// returns null.
			if (assetBundles.TryGetValue(name, out info))
			{
				if (info.bundle != null)
				{
					return info.bundle;
				}
				info.callback += callback;
				return null;
			}
			
			Coroutine co = StartCoroutine(OnLoad(name, version, callback));
			return null;
		}

		public bool IsVersionCached(string name)
		{
			int version = CommonTools.SceneVersion(name);
			// A version of zero or less is reported as cached.
			if (version <= 0)
			{
				return true;
			}
			
			AssetBundleInfo info;
			if (assetBundles.TryGetValue(name, out info))
			{
				if (info.bundle != null)
				{
					return true;
				}
			}
			
			return Caching.IsVersionCached(MakeURL(name, version), version);
		}
		
		// Protected

		protected override void Awake()
		{
			base.Awake();
			SingletonNetwork<SessionConnection>.Instance.ActionConnectionClosed += OnConnectionClosed;
		}

		protected override void OnDestroy()
		{
			ClearAll();
			base.OnDestroy();
		}
        
		private void OnApplicationPause(bool state)
		{
			if(state)
			{
				CancelAll();
			}
		}

		private void OnConnectionClosed(System.Object param)
		{
			CancelAll();
		}

		// Load

		private void Clear(string name)
		{
			AssetBundleInfo info;
			if (assetBundles.TryGetValue(name, out info))
			{
				if (info.downloader != null)
				{
					info.downloader.Dispose();
					info.downloader = null;
				}

				if (info.bundle != null)
				{
					// Unload(true) also destroys objects already loaded from the bundle.
					info.bundle.Unload(true);
					info.bundle = null;
				}
				
				bool succ = assetBundles.Remove(name);
			}
		}
		
		private void ClearAll()
		{
			// Entries are released first and the table is emptied after the loop, because removing
			// during foreach would invalidate the enumerator.
			foreach (AssetBundleInfo info in assetBundles.Values)
			{
				if (info.downloader != null)
				{
					info.downloader.Dispose();
					info.downloader = null;
				}

				if (info.bundle != null)
				{
					info.bundle.Unload(true);
					info.bundle = null;
				}
			}
			
			assetBundles.Clear();
		}
		
		private IEnumerator OnLoad(string name, int version, Action<State, float, AssetBundle> callback)
		{
			AssetBundleInfo info = new AssetBundleInfo();
			// The entry is registered before any yield, so a second Load for the same name joins
			// this download instead of starting another.
			assetBundles[name] = info;
			
			info.name = name;
			info.version = version;
			info.callback = callback;
			
            while (!Caching.ready)
            {
                yield return null;
            }

            info.url = MakeURL(name, version);

            info.downloader = WWW.LoadFromCacheOrDownload(info.url, info.version);
            
            Log("DOWNLOAD STARTED");
            Log("URL: " + info.url);
            Log("VERSION: " + info.version);
            
            while (info.downloader != null && info.downloader.isDone == false)
            {
                if (info.cancel)
                {
                    // Clear disposes the downloader and removes the entry. The null downloader
                    // then sends control to the Canceled branch below, where the second Clear
                    // finds nothing.
                    Clear(info.name);
                    break;
                }

                if (info.callback != null)
                {
                    info.callback(State.Downloading, info.downloader.progress, null);
                }
                yield return null;
            }
            
            if (info.downloader == null)
            {
                Warning("DOWNLOAD ERROR:");
                Warning("URL: " + info.url);
                Warning("VERSION: " + info.version);
                Warning("ERROR MSG: canceled");
                
                if (info.callback != null)
                {
                    info.callback(State.Canceled, 1.0f, null);
                }
                
                Clear(name);
            }
            else if (info.downloader.error != null)
            {
                Warning("DOWNLOAD ERROR:");
                Warning("URL: " + info.url);
                Warning("VERSION: " + info.version);
                Warning("ERROR MSG: " + info.downloader.error);
                
                if (info.callback != null)
                {
                    info.callback(State.Failed, 1.0f, null);
                }
                
                Clear(name);
            }
            else
            {
                // The bundle stays in the table, so later Load calls return it directly; the
                // callback list is emptied after the single Succeeded call.
                info.bundle = info.downloader.assetBundle;
                info.downloader.Dispose();
                info.downloader = null;
                
                if (info.callback != null)
                {
                    info.callback(State.Succeeded, 1.0f, info.bundle);
                    info.callback = null;
                }
            }
		}

		private string MakeURL(string name, int version)
		{
			// For name "lobby" and version 3 this yields the configured server prefix followed by
			// "lobby.3.unity.android".
			string url = Singleton<ConfigInfo>.Instance.FindInfo("url.assetfile_server") + name + "." + version + ".unity";

			url += ".android";
	
			return url;
		}
	}
}
