/*
 * Restores baked lightmaps for a prefab instance when it loads. It stores the lightmap textures
 * and, for each renderer, an index into that local texture list plus a scale-offset. InitLightmaps
 * first aligns the scene's lightmaps mode. AddLightmaps then merges the textures into
 * LightmapSettings.lightmaps, reusing those already present and appending the rest, and returns
 * each local texture's global index. InitRendererLightmaps translates each renderer's local index
 * through that mapping.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix;
public class PrefabLightmapData : MonoBehaviour {
	
	[System.Serializable]
	private struct RendererInfo
	{
		public Renderer renderer;
		public int lightmapIndex;
		public Vector4 lightmapOffsetScale;
	}
	
	[SerializeField]
	private RendererInfo[] _renderers;
	
	[SerializeField]
	private Texture2D[] _lightmaps;

	[SerializeField]
	private LightmapsMode _lightmapsMode;
	
	void Awake() {
		InitLightmaps ();
	}
	
	static int[] AddLightmaps(Texture2D[] textures)
	{
		var prevLightmaps = LightmapSettings.lightmaps;
		var newLikemaps = new List<LightmapData>();
		var indices = new int[textures.Length];
		for (int i = 0, iMax = textures.Length; i < iMax; i++) {
			var texture = textures[i];
			int? finded = null;
			// Searches by texture reference and stops at the first match.
			for (int j = 0, jMax = prevLightmaps.Length; j < jMax && !finded.HasValue; j++) {
				var ppLightmap = prevLightmaps[j];
				if (ppLightmap.lightmapColor == texture)
					finded = j;
			}
			if (!finded.HasValue) {
				// New textures are numbered after the existing ones in append order. For example,
				// with 3 existing lightmaps and textures [A, B] where A is already at 1, A maps to
				// 1 and B to 3.
				finded = prevLightmaps.Length + newLikemaps.Count;
				newLikemaps.Add(new LightmapData{lightmapColor = texture});
			}
			indices[i] = finded.Value;
		}
		// The global array is reassigned only when something new was appended.
		if (newLikemaps.Count > 0) {
			var lightmaps = new LightmapData[prevLightmaps.Length + newLikemaps.Count];
			prevLightmaps.CopyTo(lightmaps, 0);
			for (int i = 0; i < newLikemaps.Count; i++) {
				lightmaps[prevLightmaps.Length + i] = newLikemaps[i];
			}
			LightmapSettings.lightmaps = lightmaps;
		}
		return indices;
	}
	
	static void InitRendererLightmaps(RendererInfo[] renderersData, int[] lightmaps)
	{
		foreach (var data in renderersData)
		{
			// The stored lightmapIndex must be a valid position in _lightmaps, or this indexing
			// goes out of range.
			data.renderer.lightmapIndex = lightmaps[data.lightmapIndex];
			data.renderer.lightmapScaleOffset = data.lightmapOffsetScale;
		}
	}

	public void InitLightmapsMode() {
		if (_lightmapsMode != LightmapSettings.lightmapsMode) {
			// The mode is a scene-wide setting, so changing it here affects every lightmapped
			// object.
			Debug.LogWarning("Change lightmaps mode to " + _lightmapsMode);
			LightmapSettings.lightmapsMode = _lightmapsMode;
		}
	}

	[ContextMenu("Load lightmaps")]
	public void InitLightmaps()
	{
		InitLightmapsMode();
		InitRendererLightmaps(_renderers, AddLightmaps(_lightmaps));
	}
}
