/*
 * Holds the process-wide LRU of downloaded bytes keyed by URL, hosted on a GameObject kept across
 * scene loads. Awake opens the plugin cache and builds the LruCache weighted by byte length with
 * an eviction handler that does nothing. OnDestroy empties it, then flushes and closes the plugin
 * cache.
 */
using UnityEngine;

class MemoryContext : MonoBehaviour {

	static MemoryContext instance;

	GameObject mContainer;

	LruCache<string, byte[]> mCache;


	static int maxMemorySize = 10 * 1024 * 1024; // 10MB
	public static int MaxSize {
		get { return maxMemorySize; }
		set {
			// Before the instance exists the value only seeds Awake; afterwards it also trims the
			// live cache.
			maxMemorySize = value;
			if(instance != null) {
				instance.ApplyMaxSize();
			}
		}
	}

	public static MemoryContext SharedInstance {
		get {
			if(instance == null) {
				string name = "ImageCache.MemoryContext";
				GameObject obj = new GameObject(name);
				DontDestroyOnLoad(obj);

				instance = obj.AddComponent<MemoryContext>();
			}
			return instance;
		}
	}
	
	private void ApplyMaxSize() {
		if(mCache != null) mCache.maxSize = maxMemorySize;
	}

	void Awake() {
		CachedWWW.Open();
		mCache = new LruCache<string, byte[]>(maxMemorySize, delegate (string key, byte[] value) {
			return value.Length;
		}, delegate(string key, byte[] value) {
		});
	}

	void OnDestroy() {
		if(mCache != null) mCache.Clear();
		CachedWWW.Flush();
		CachedWWW.Close();
	}

	public byte[] Get(string url) {
		return mCache.Get(url);
	}

	public byte[] Put(string url, byte[] data) {
		return mCache.Put(url, data);
	}

	public void Clear() {
		mCache.Clear();
	}

	public void DebugDump() {
		mCache.DebugDump();
	}
}
