/*
 * Applies stored lightmaps to child renderers. Each entry names a path below this transform, and
 * the MeshRenderer there gets the texture loaded by index through DBUtils plus its offset and
 * scale, via LightmapUtils.AddLightmap. This runs in Start unless manualLoading is set, in which
 * case LoadLightmaps has to be called.
 */
namespace Vellatix.Dirt
{
	using System;
	using UnityEngine;

	public class TrackItemLightmaps : MonoBehaviour
	{
		public bool manualLoading;
		public ModelLightmapData[] lightmaps;

		private void Start()
		{
			if (!manualLoading)
				LoadLightmaps();
		}

		public void LoadLightmaps()
		{
			// Passes false, so missing paths and renderers are skipped without any warning.
			LoadLightmapsInternal(false);
		}

		private void LoadLightmapsInternal(bool log)
		{
			MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
			foreach (ModelLightmapData data in lightmaps.OrEmpty())
			{
				string path = data.path;

				// The path is relative to this transform, so "Group/Mesh" finds the Mesh child of
				// the Group child.
				Transform root = transform.Find(path);
				if (root == null)
				{
					if (log)
						Debug.LogWarningFormat(this, "No GameObject at path \"{0}\"", path);
					continue;
				}

				MeshRenderer renderer = root.GetComponent<MeshRenderer>();
				if (renderer == null)
				{
					if (log)
						Debug.LogWarningFormat(this, "No Renderer at path \"{0}\"", path);
					continue;
				}

				InitializeLightmap(renderer, data);
			}

		}

		public Texture2D LoadLightmap(int index)
		{
			DBItem dbItem = DBUtils.GetDBItem(this);
			return DBUtils.Load<Texture2D>(dbItem, GetLightmapKey(index));
		}

		public static string GetLightmapKey(int index)
		{
			// D2 pads to at least two digits: 3 gives "Lightmap03", 12 gives "Lightmap12" and 123
			// gives "Lightmap123".
			return "Lightmap" + index.ToString("D2"); ;
		}

		public void InitializeLightmap(Renderer target, ModelLightmapData data)
		{
			// A negative index means no lightmap, and the renderer is left completely untouched,
			// offset included.
			if (data.lightmapIndex < 0)
				return;

			// If the load returns null, AddLightmap still sets the offset and scale but leaves
			// lightmapIndex unchanged.
			LightmapUtils.AddLightmap(target, LoadLightmap(data.lightmapIndex), data.lightmapOffsetScale);
		}


		[Serializable]
		public class ModelLightmapData
		{
			public string path;
			public Material material;
			public int lightmapIndex;
			public Vector4 lightmapOffsetScale;
		}
	}
}
