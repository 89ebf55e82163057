/*
 * Bounds a LinkedHashMap by a caller-defined weight: each Put adds the OnSizeOf result, then
 * evicts least recently used entries until size fits maxSize, calling OnEvicted for each. Counters
 * record puts, hits, misses and evictions.
 */
using AOT;
using UnityEngine;

public class LruCache<K, V> {

	LinkedHashMap<K, V> mMap;

	int mSize;
	int mMaxSize;
	int mPutCount;
	int mEvictionCount;
	int mHitCount;
	int mMissCount;

    OnSizeOfFunc OnSizeOf;
    OnEvictedFunc OnEvicted;

	public delegate int OnSizeOfFunc(K key, V value);
	public delegate void OnEvictedFunc(K key, V value);

	public LruCache(int maxSize, OnSizeOfFunc onSizeOf, OnEvictedFunc onEvicted) {
		this.mMaxSize = maxSize;
		this.mMap = new LinkedHashMap<K, V>();
		OnSizeOf = onSizeOf;
		OnEvicted = onEvicted;
	}

	public int size { get { return mSize; } }
	public int maxSize {
		get { return mMaxSize; }
		set { TrimToSize(mMaxSize = value); }
	}
	public int putCount { get { return this.mPutCount; } }
	public int evictionCount { get { return this.mEvictionCount; } }
	public int hitCount { get { return this.mHitCount; } }
	public int missCount { get { return this.mMissCount; } }

	public V Get(K key) {
		V value = mMap.Get(key);
		if(value != null) {
			this.mHitCount++;
		}else{
			this.mMissCount++;
		}
		return value;
	}

	/// <summary>
	/// For a key already present, the new weight is added and the old one subtracted; replacing 300
	/// bytes with 500 when size is 1,000 leaves 1,200 before trimming.
	/// </summary>
	public V Put(K key, V value) {
		this.mPutCount++;
		this.mSize += SizeOf(key, value);
		V previous = mMap.Put(key, value);
		if(previous != null) {
			mSize -= SizeOf(key, previous);
			
		}

		this.TrimToSize(mMaxSize);
		return previous;
	}

	public V Remove(K key) {
		V value = mMap.Remove(key);
		if(value != null) {
			mSize -= SizeOf(key, value);			
		}	
		return value;
	}

	public void Clear() {
		// Passing -1 evicts entries until the map is empty, including zero-weight ones, reporting
		// each to OnEvicted.
		this.TrimToSize(-1);
	}

	private int SizeOf(K key, V value) {
		int result = OnSizeOf(key, value);
		if(result < 0) {
			result = 0;
		}
		return result;
	}

	private void TrimToSize(int maxSize) {
		while(this.mSize > maxSize && !mMap.IsEmpty) {
			
			Pair<K, V> entry = mMap.Last;
			if(entry == null) {
				break;
			}
			K key = entry.First;
			V value = entry.Second;
			V previous = mMap.Remove(key);
			this.mSize -= SizeOf(key, value);
			this.mEvictionCount++;
			OnEvicted(key, value);
		}
		
	}

	public void DebugDump() {
		mMap.DebugDump();
	}
}
