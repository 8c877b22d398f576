using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A list of textures kept as separate Resources assets, each with its size, padding and
	/// scale for display in a UITexture.
	/// </summary>
	public class GUITextureAtlas : ScriptableObject
	{
		[Serializable]
		public class Entry
		{
			public string name;
			/// <summary>Resources path of the texture.</summary>
			public string path;
			public int width;
			public int height;
			public int paddingLeft;
			public int paddingRight;
			public int paddingTop;
			public int paddingBottom;
			public float scale = 1f;
		}

		public Entry[] textures;
	}
}
