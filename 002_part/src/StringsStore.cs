/*
 * Lazily caches strings by id. The most recently constructed store becomes the static instance,
 * Get fetches each uncached id once through the virtual retrieve, and Get returns empty when no
 * store exists.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class StringsStore {
	protected Hashtable cache;
	[System.NonSerializedAttribute]
	private static StringsStore instance;
	public StringsStore() {
		this.cache = new Hashtable();
		instance = this;
	}
	public static string Get(string id) {
		if(instance != null) {
			if(!instance.cache.ContainsKey(id)) {
				instance.cache[id] = instance.retrieve(id);
			}
			return (string)instance.cache[id];
		} else {
			return string.Empty;
		}
	}
	public virtual string retrieve(string id) {
		return string.Empty;
	}
	public static void clearCache() {
		if(instance != null) {
			instance.cache.Clear();
		}
	}
}
