/*
 * Downloads images by URL and keeps the resulting textures in an LRUCache created with capacity
 * 32. Load answers at once from a finished entry, joins a running download by adding its callback,
 * or starts the OnLoad coroutine. The coroutine reports progress each frame and ends with
 * Succeeded, Canceled or Failed; failed and canceled entries are removed, so a later Load retries.
 * Cancel only sets a flag that the coroutine checks each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace EVDALIX
{
	public sealed class CachedImage : BaseSystem<CachedImage>
	{
		// Image

		public class ImageInfo
		{
			public string url;
			public int version;
			public WWW downloader;
			public Texture2D texture;
			public Action<State, float, Texture2D> callback;
			public bool cancel;
		}

		// Private

		private LRUCache<string, ImageInfo> cachedImage = new LRUCache<string, ImageInfo>(32);
		
		// Construct & Destruct

		public CachedImage() : base()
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

		public bool Stop(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}
			
			if (IsLoading(url))
			{
				ImageInfo info;
				if (cachedImage.TryGetValue(url, out info))
				{
					info.callback = null;
					return Cancel(url);
				}
			}
			
			// Any non-empty URL returns true, whether or not a download was running.
			return true;
		}

		public bool Cancel(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}
			
			if (IsLoading(url))
			{
				ImageInfo info;
				if (cachedImage.TryGetValue(url, out info))
				{
					info.cancel = true;
				}
			}
			
			return true;
		}
		
		public bool IsLoading(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}
			
			ImageInfo info;
			if (cachedImage.TryGetValue(url, out info) && info.downloader != null)
			{
				if (info.texture == null)
				{
					return true;
				}
			}
			
			return false;
		}
		
		public bool Load(string url, Action<State, float, Texture2D> callback)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}
			
			ImageInfo info;
			if (cachedImage.TryGetValue(url, out info))
			{
				if (info.texture == null)
				{
					// For the same URL while downloading, this callback joins the others and is
					// called with each later progress step and the final result.
					info.callback += callback;
				}
				else
				{
					if (callback != null)
					{
						callback(CachedImage.State.Succeeded, 1.0f, info.texture);
					}
				}
			}
			else
			{
				Coroutine co = StartCoroutine(OnLoad(url, callback));
			}
			
			return true;
		}
		
		// Protected

		private bool Clear(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return false;
			}
			
			ImageInfo info;
			if (cachedImage.TryGetValue(url, out info))
			{
				if (info.downloader != null)
				{
					info.downloader.Dispose();
					info.downloader = null;
				}
				
				if (info.texture != null)
				{
					// Textures are native objects that stay in memory until destroyed, so the
					// entry's texture is destroyed before the entry is dropped.
					GameObject.Destroy(info.texture);
					info.texture = null;
				}
				
				cachedImage.Remove(url);
			}
			
			return true;
		}
		
		private IEnumerator OnLoad(string url, Action<State, float, Texture2D> callback)
		{
			ImageInfo info = new ImageInfo();
			// Load reaches here only after TryGetValue missed, so the key is new when it is added.
			cachedImage.Add(url, info);
			
			info.url = url;
			info.callback = callback;
			// Unlike asset bundles, images are fetched with plain WWW, without Unity's bundle
			// cache or a wait for Caching.ready.
			info.downloader = new WWW(url);

			while (info.downloader != null && info.downloader.isDone == false)
			{
				if (info.cancel)
				{
					Clear(url);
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
				if (info.callback != null)
				{
					info.callback(State.Canceled, 1.0f, null);
				}
				
				Clear(url);
			}
			else if (info.downloader.error != null)
			{
				if (info.callback != null)
				{
					info.callback(State.Failed, 1.0f, null);
				}
				
				Clear(url);
			}
			else
			{
				// The texture stays cached, so later Load calls for this URL get Succeeded
				// immediately.
				info.texture = info.downloader.texture;
				info.downloader.Dispose();
				info.downloader = null;
				
				if (info.callback != null)
				{
					info.callback(State.Succeeded, 1.0f, info.texture);
					info.callback = null;
				}
			}
		}
	}
}
