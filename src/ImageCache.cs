/*
 * Layers an in-memory LRU cache of raw image bytes over CachedWWW. Unless ignoreCache is set, a
 * hit in MemoryContext completes the object during construction. Otherwise a CachedWWW download
 * runs, and its callback stores the bytes in the memory cache under the URL or copies the error,
 * then sets isDone and disposes the download.
 */
using System;
using System.Collections;
using UnityEngine;

public class ImageCache : IDisposable
{
	public ImageCache(string url, bool ignoreCache) : this(url, null, ignoreCache) {

	}

	public ImageCache(string url, Hashtable headers, bool ignoreCache) {
		this.url = url;

		if(!ignoreCache) {
			if((mData = MemoryContext.SharedInstance.Get(url)) != null) {
                this.isDone = true;
                return;
            }
		}

		CachedWWW www = null;
		// www is declared first so the anonymous callback can capture it for error and Dispose.
		www = new CachedWWW(url, headers, ignoreCache, delegate (byte[] data) {
            if(data != null) {
                MemoryContext.SharedInstance.Put(url, mData = data);
			}else {
				this.error = www.error;
			}
            this.isDone = true;
            www.Dispose();
		});
	}

	public string url { get; private set; }

	public string error { get; private set; }

	public bool isDone { get; private set; }

	/// <summary>
	/// Byte budget shared by all instances; setting it trims the live cache at once.
	/// </summary>
	public static int MaxSize {
		get { return MemoryContext.MaxSize; }
		set { MemoryContext.MaxSize = value; }
	}

	public void LoadImageIntoTexture(Texture2D tex) {
		if(mData == null) return;
        tex.LoadImage(mData);
	}

	public byte[] bytes {
		get { return mData;			}
	}

	public int bytesDownloaded {
		get {
			if(mData == null)
				return 0;
			else
				return mData.Length;
		}
	}

	public Texture2D texture {
		get {
			if(mData == null) {
				return null;
			}
			if(mTexture == null) {
                Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                if(tex.LoadImage(mData)) {
					mTexture = tex;
				}
			}
			return mTexture;
		}
	}

	public void Dispose() {
		mData = null;
		mTexture = null;
	}

	public static void DumpLRU() {
		MemoryContext.SharedInstance.DebugDump();
	}
	
	
	byte[] mData;
	Texture2D mTexture;
}
