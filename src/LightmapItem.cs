/*
 * Stores baked lightmap textures and per-renderer lightmap settings for the hierarchy under
 * rootTransform so they can be restored. Save records each renderer's index and tiling offset by
 * path. Load writes them back, shifted by lightmapOffset (set by LightmapManager.Reload) or
 * replaced by lightmapOffsetForce. Awake registers the item with the manager, OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Unity;
using jalriNor.Unity.Lightmap;

public class LightmapItem : MonoBehaviour {
	[SerializeField]
	public LightmapDataWrapper[] lightmaps;
	public Transform rootTransform;
	public int lightmapOffset;
	public List<LightmapInfo> lightmapInfos;
	
	/// <summary>
	/// -1 means no forced index; any other value is used for every renderer and as the manager
	/// slot.
	/// </summary>
	public int lightmapOffsetForce = -1;
	
	void Awake() {
		SingletonScript<LightmapManager>.Instance.Register(this);
	}
	
	void OnDestroy() {
		SingletonScript<LightmapManager>.Instance.Unregister(this);
	}
	
	/// <summary>
	/// trans must lie under rootTransform. The root gives an empty string and a direct child gives
	/// just its name, so deeper objects read like Building/Window.
	/// </summary>
	public string GetPath(Transform trans) {
		if (trans == rootTransform) {
			return string.Empty;
		}
		
		string parentPath = GetPath(trans.parent);
		if (string.IsNullOrEmpty(parentPath)) {
			return trans.name;
		} else {
			return parentPath + "/" + trans.name;
		}
	}
	
	public Transform FindByPath(string path) {
		return rootTransform.FindChild(path);
	}
	
	public void Save() {
		if (rootTransform != null) {
			int index = 0;
			List<string> names = new List<string>();
			lightmapInfos = new List<LightmapInfo>();
			Transform[] transforms = rootTransform.GetComponentsInChildren<Transform>();
			foreach (Transform trans in transforms) {
				// Renames duplicates with a running counter, so a second Wall becomes Wall0 and a
				// third Wall1, letting saved paths tell them apart; these renames persist on the
				// objects.
				if (ContainsName(names, trans.name)) {
					trans.name += index;
					index++;
				}
				names.Add(trans.name);
			}
			foreach (Transform trans in transforms) {
				Renderer renderer = trans.GetComponent<Renderer>();
				if (renderer != null) {
					// Save also switches off shadow casting and receiving on every renderer it
					// records.
					renderer.receiveShadows = false;
					renderer.castShadows = false;
					LightmapInfo lightmapInfo = new LightmapInfo();
					lightmapInfo.name = trans.name;
					lightmapInfo.path = GetPath(trans);
					lightmapInfo.lightmapIndex = renderer.lightmapIndex;
					lightmapInfo.lightmapTilingOffset = renderer.lightmapTilingOffset;
					lightmapInfos.Add(lightmapInfo);
				}
			}
		}
	}
	
	public bool ContainsName(List<string> names, string n) {
		for (int i = 0; i < names.Count; i++) {
			if (names[i].Equals(n)) {
				return true;
			}
		}
		return false;
	}
	
	public void Load() {
		if (rootTransform != null) {
			for (int i = 0; i < lightmapInfos.Count; i++) {
				LightmapInfo lightmapInfo = lightmapInfos[i];
				Transform trans = FindByPath(lightmapInfo.path);
				if (trans != null) {
					Renderer renderer = trans.GetComponent<Renderer>();
					// Only static objects receive the restored settings.
					if (renderer != null && trans.gameObject.isStatic) {
						// With lightmapOffset 3 and saved index 1 the renderer gets 4; with
						// lightmapOffsetForce 5 it gets 5 whatever index was saved.
						renderer.lightmapIndex =
							lightmapOffsetForce == -1 ? lightmapOffset + lightmapInfo.lightmapIndex : lightmapOffsetForce;
						renderer.lightmapTilingOffset = lightmapInfo.lightmapTilingOffset;
					}
				}
			}
		}
	}
}
