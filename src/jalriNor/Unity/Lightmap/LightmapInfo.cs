/*
 * Saved lightmap index and tiling offset for one renderer, keyed by its path.
 */
using System;
using UnityEngine;

namespace jalriNor.Unity.Lightmap {
	[Serializable]
	public class LightmapInfo {
		public string name;
		public string path;
		public int lightmapIndex;
		public Vector4 lightmapTilingOffset;
	}
}
