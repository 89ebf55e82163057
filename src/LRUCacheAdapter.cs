/// <summary>
/// Count-bounded form of LruCache: every entry weighs 1, so at most capacity entries are kept.
/// </summary>
public class LRUCache<K, V> : LruCache<K, V>
{
	public LRUCache(int capacity) : base(capacity, (key, value) => 1, (key, value) => {})
	{
	}

	public bool TryGetValue(K key, out V value)
	{
		value = this.Get(key);
		return value != null;
	}

	public void Add(K key, V value)
	{
		this.Put(key, value);
	}
}
