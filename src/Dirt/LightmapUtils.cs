/*
 * Attaches a lightmap texture to a renderer by registering it in the scene-wide
 * LightmapSettings.lightmaps array and pointing the renderer's lightmapIndex at that slot. An
 * existing slot holding the same texture is reused; otherwise a new slot is appended.
 */
namespace Vellatix.Dirt
{
	using System.Linq;
	using UnityEngine;

	public static class LightmapUtils
	{
		public static bool AddLightmap(this Renderer target, Texture2D lightmap, Vector4 offsetScale)
		{
			// The offset and scale are applied even when lightmap is null; in that case the method
			// returns false and leaves the index as it was.
			target.lightmapScaleOffset = offsetScale;

			if (lightmap == null)
				return false;

			LightmapData[] originalData = LightmapSettings.lightmaps;

			// Entries without a color texture are removed first, which renumbers every entry after
			// them.
			if (originalData.Any(d => d.lightmapColor == null))
			{
				originalData = originalData.Where(s => s.lightmapColor != null).ToArray();
				LightmapSettings.lightmaps = originalData;
			}

			int fromIndex = originalData.FirstIndexOf(d => d.lightmapColor == lightmap);
			if (fromIndex == -1)
			{
				// Appends at the end, so with three existing entries the new one gets index 3.
				LightmapData[] newData = new LightmapData[originalData.Length + 1];
				fromIndex = originalData.Length;
				originalData.CopyTo(newData, 0);
				newData[fromIndex] = new LightmapData
				{
					lightmapColor = lightmap,
				};
				LightmapSettings.lightmaps = newData;
			}

			target.lightmapIndex = fromIndex;

			return true;
		}

		public static void GetLightmapSettings(Renderer target, out int index, out Vector4 offsetScale)
		{
			index = target.lightmapIndex;
			offsetScale = target.lightmapScaleOffset;
		}
	}
}
