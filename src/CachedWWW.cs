/*
 * Wraps one asynchronous download run by an Android plugin behind a WWW-like surface: bytes, text,
 * texture, error and isDone. The constructor registers the request with the shared
 * CallbackContext, which later calls SetDone with the plugin's request context; until then bytes
 * and texture are null and text is empty. The static Open, Close, Flush and Clear forward to the
 * plugin's static methods and act on its cache as a whole.
 */
using System;
using System.Collections;
using UnityEngine;

public class CachedWWW : IDisposable {

	public CachedWWW(string url) : this(url, null, false) {
	}

	public CachedWWW(string url, Hashtable headers) : this(url, headers, false) {
	}
	
	public CachedWWW(string url, bool ignoreCache) : this(url, null, ignoreCache) {
	}

	public CachedWWW(string url, Hashtable headers, bool ignoreCache) : this(url, headers, ignoreCache, null) {
	}

	/// <summary>
	/// Only this constructor takes the completion callback that SetDone invokes; the public
	/// overloads pass null.
	/// </summary>
	internal CachedWWW(string url, Hashtable headers, bool ignoreCache, OnComplete callback) {
		onCompleteCallback = callback;
		CallbackContext.SharedInstance.StartQuery(this, url, headers, ignoreCache);
		this.url = url;
	}

	public static bool Open() {
		bool retVal = false;
		// The current Unity activity is passed to the plugin's static open, whose boolean result
		// is returned.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				AndroidJavaClass cWWW = new AndroidJavaClass("com.selledor.unity3d.CachedWWW");
				retVal = cWWW.CallStatic<bool>("open", activity);
				if(cWWW != null) cWWW.Dispose();
			}
		}
		return retVal;
	}
	
	public static void Close() {
		AndroidJavaClass cWWW = new AndroidJavaClass("com.selledor.unity3d.CachedWWW");
		cWWW.CallStatic("close");
		if(cWWW != null) cWWW.Dispose();
	}
	
	public static void Flush() {
		AndroidJavaClass cWWW = new AndroidJavaClass("com.selledor.unity3d.CachedWWW");
		cWWW.CallStatic("flush");
		if(cWWW != null) cWWW.Dispose();
	}
	
	public static void Clear() {
		AndroidJavaClass cWWW = new AndroidJavaClass("com.selledor.unity3d.CachedWWW");
		cWWW.CallStatic("delete");
		if(cWWW != null) cWWW.Dispose();
	}
	
	
	internal static string GenerateKey() {
		return "CachedWWW." + CallbackContext.GenerateUUID();
	}
	
	
	public void Dispose() {
		DisposeContext();
		mData = null;
		url = null;
		error = null;
		mTexture = null;
		mText = null;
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
			// The texture is decoded once and reused; if LoadImage fails, mTexture stays null and
			// the next read tries again.
			if(mTexture == null) {
				Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				if(tex.LoadImage(mData)) {
					mTexture = tex;
				}
			}
			return mTexture;
		}
	}

	public string text {
		get {
			if(mData == null) {
				return string.Empty;
			}
			// The text is the UTF-8 decoding of the raw bytes, computed once; for example, the
			// bytes of "{}" become "{}".
			if(mText == null) {
				mText = System.Text.Encoding.UTF8.GetString(mData);
			}
			return mText;
		}
	}
	
	
	public bool cached { 
		get {
			if(mContext == null) {
				return false;
			}else {
				// Asks the retained plugin context whether the response came from its cache; false
				// before completion or after Dispose.
				return mContext.Call<bool>("isCached");
			}
		}
	}
	
	
	
	/// <summary>
	/// A repeat call only disposes the incoming context. Otherwise the context is kept for cached
	/// and Dispose; bytes are copied if present, else error becomes the status code, a space and
	/// the message, such as 404 followed by the text. The callback gets the bytes, or null on
	/// error.
	/// </summary>
	internal void SetDone(AndroidJavaObject context) {
		if(isDone) {
			if(context != null) context.Dispose();
			return;
		}
		if((mContext = context) != null) {
			if(mContext.Call<bool>("hasData")) {
				mData = mContext.Call<byte[]>("getData");
			}else{
				int statusCode = mContext.Call<int>("getStatusCode");
				error = statusCode.ToString() + " " + mContext.Call<string>("getMessage");
			}
			
			if(onCompleteCallback != null) onCompleteCallback(error == null? mData: null);
		}
		isDone = true;
	}
	
	/// <summary>
	/// Marks the request done, so a SetDone arriving after Dispose only releases its context.
	/// </summary>
	private void DisposeContext() {
		if(mContext != null) {
			mContext.Dispose();
			mContext = null;
		}
		isDone = true;
	}


	public string url { get; private set; }

	public string error { get; private set; }
	
	public bool isDone { get; private set; }

	
	AndroidJavaObject mContext;
	
	internal delegate void OnComplete(byte[] data);
	OnComplete onCompleteCallback;
	
	byte[] mData;
	Texture2D mTexture;
	string mText;
}
