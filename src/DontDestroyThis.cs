/*
 * Keeps one object per key across scene loads. The first to wake is cached and made persistent,
 * and later ones with that key destroy themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class DontDestroyThis : MonoBehaviour {
	public static Dictionary<string, DontDestroyThis> caches = new Dictionary<string, DontDestroyThis>();
	
	public string key;
	private bool isInstance;
	public virtual void Awake() {
		DontDestroyThis instance = null;
		// key must be non-null to be used as a dictionary key.
		if (caches.TryGetValue(key, out instance) && instance != null) {
			isInstance = false;
			DestroyObject(gameObject);
		} else {
			isInstance = true;
			caches[key] = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	public virtual void OnDestroy() {
		// Only the cached instance removes the key, so a destroyed duplicate never unregisters the
		// survivor.
		if (isInstance) {
			caches.Remove(key);
		}
	}
}
