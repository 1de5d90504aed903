/*
 * Collects every LightmapItem and builds one combined list of lightmap textures. Reload pushes
 * that list into LightmapSettings and has each item reapply its renderer settings, offset by the
 * texture count of the items registered before it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Unity.Lightmap;
using jalriNor.Unity;

public class LightmapManager : SingletonScript<LightmapManager> {
	
	public List<LightmapItem> lightmapItems = new List<LightmapItem>();
	
	public List<LightmapDataWrapper> lightmaps = new List<LightmapDataWrapper>();
	
	public void Register(LightmapItem lightmapItem) {
		if (!lightmapItems.Contains(lightmapItem)) {
			lightmapItems.Add(lightmapItem);
			// Unforced items append their textures. Forced items place theirs from slot
			// lightmapOffsetForce, padding with empty wrappers up to that slot.
			if (lightmapItem.lightmapOffsetForce == -1) {
				lightmaps.AddRange(lightmapItem.lightmaps);
			} else {
				// With 2 entries and a forced slot of 4 holding 2 textures, 2 empty wrappers are
				// added and the textures inserted at 4, giving 6 entries. A list of 7 or more is
				// overwritten at slots 4 and 5 instead.
				if (lightmaps.Count < lightmapItem.lightmapOffsetForce + lightmapItem.lightmaps.Length + 1) {
					while (lightmaps.Count < lightmapItem.lightmapOffsetForce) {
						lightmaps.Insert(lightmaps.Count, new LightmapDataWrapper());
					}
					lightmaps.InsertRange(lightmapItem.lightmapOffsetForce, lightmapItem.lightmaps);
				} else {
					for (int i = 0; i < lightmapItem.lightmaps.Length; i++) {
						lightmaps[lightmapItem.lightmapOffsetForce + i] = lightmapItem.lightmaps[i];
					}
				}
			}
		}
	}
	
	public void Unregister(LightmapItem lightmapItem) {
		if (lightmapItems.Contains(lightmapItem)) {
			lightmapItems.Remove(lightmapItem);
			for (int i = 0; i < lightmapItem.lightmaps.Length; i++) {
				// Removes the item's textures by reference.
				lightmaps.Remove(lightmapItem.lightmaps[i]);
			}
		}
	}
	
	public void Reload() {
		LightmapSettings.lightmaps = LightmapDataWrapper.Unwrap(lightmaps.ToArray());
		int offset = 0;
		// Offsets follow registration order, so items with 2 and 3 textures get offsets 0 and 2.
		for (int i = 0; i < lightmapItems.Count; i++) {
			LightmapItem lightmapItem = lightmapItems[i];
			lightmapItem.lightmapOffset = offset;
			lightmapItem.Load();
			offset += lightmapItem.lightmaps.Length;
		}
	}
}
