/*
 * Serializable copy of a LightmapData's far and near textures, with converters both ways for a
 * single item or an array.
 */
using System;
using UnityEngine;

namespace jalriNor.Unity.Lightmap {
	[Serializable]
	public class LightmapDataWrapper {
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
		
		public static LightmapDataWrapper Wrap(LightmapData lightmap) {
			return new LightmapDataWrapper() {
				lightmapFar = lightmap.lightmapFar,
				lightmapNear = lightmap.lightmapNear
			};
		}
		
		public static LightmapData Unwrap(LightmapDataWrapper lightmapWrapper) {
			return new LightmapData() {
				lightmapFar = lightmapWrapper.lightmapFar,
				lightmapNear = lightmapWrapper.lightmapNear
			};
		}
		
		public static LightmapDataWrapper[] Wrap(LightmapData[] lightmaps) {
			// The array forms keep length and order, so entry i still matches the lightmapIndex i
			// that renderers refer to in LightmapSettings.lightmaps.
			LightmapDataWrapper[] lightmapWrappers = new LightmapDataWrapper[lightmaps.Length];
			for (int i = 0; i < lightmaps.Length; i++) {
				lightmapWrappers[i] = Wrap(lightmaps[i]);
			}
			return lightmapWrappers;
		}
		
		public static LightmapData[] Unwrap(LightmapDataWrapper[] lightmapWrappers) {
			LightmapData[] lightmaps = new LightmapData[lightmapWrappers.Length];
			for (int i = 0; i < lightmapWrappers.Length; i++) {
				lightmaps[i] = Unwrap(lightmapWrappers[i]);
			}
			return lightmaps;
		}
	}
}
