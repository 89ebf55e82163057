/*
 * Provides a dictionary that also keeps entries in recency order, the storage beneath LruCache.
 * Each key maps to its node in a linked list whose front holds the most recently put or read
 * entry, so Last is the eviction candidate.
 */
using System.Collections.Generic;
using UnityEngine;

class Pair<F, S> {
	public Pair(F first, S second) {
		this.First = first;
		this.Second = second;
	}

	public F First { get; set; }
	public S Second { get; set; }
}

class LinkedHashMap<K, V> {

	Dictionary<K, LinkedListNode<Pair<K, V>>> mMap;
	LinkedList<Pair<K, V>> mList;
	
	public LinkedHashMap() {
		mMap = new Dictionary<K, LinkedListNode<Pair<K, V>>>();
		mList = new LinkedList<Pair<K, V>>();
	}

	public bool IsEmpty { get { return mMap.Count == 0; } }
	public int Count { get { return mMap.Count; } }

	/// <summary>
	/// Replacing a key moves it to the front and returns the old value; a new key returns
	/// default(V).
	/// </summary>
	public V Put(K key, V value) {
		V prevValue = default(V);
		if(mMap.ContainsKey(key)) {

			LinkedListNode<Pair<K, V>> node = mMap[key];
			if(node != null) {
				mList.Remove(node);
				prevValue = node.Value.Second;
			}

		}

		mMap[key] = mList.AddFirst(new Pair<K, V>(key, value));
		return prevValue;
	}

	/// <summary>
	/// A successful Get also moves the entry to the front, so reads count as use.
	/// </summary>
	public V Get(K key) {
		if(mMap.ContainsKey(key)) {

			LinkedListNode<Pair<K, V>> node = mMap[key];
			if(node != null) {
				mList.Remove(node);
				mList.AddFirst(node);
				return node.Value.Second;
			}

		}
		return default(V);
	}

	public V Remove(K key) {
		V value = default(V);
		if(mMap.ContainsKey(key)) {

			LinkedListNode<Pair<K, V>> node = mMap[key];
			if(node != null) {
				value = node.Value.Second;
				mList.Remove(node);
			}
			mMap.Remove(key);

		}
		return value;
	}

	public Pair<K, V> First {
		get {
			if(mList.Count > 0) {
				return mList.First.Value;
			}else {
				return null;
			}
		}
	}

	public Pair<K, V> Last {
		get {
			if(mList.Count > 0) {
				return mList.Last.Value;
			}else {
				return null;
			}
		}
	}

	public void DebugDump() {
		foreach(Pair<K, V> item in mList) {

		}
	}
}
