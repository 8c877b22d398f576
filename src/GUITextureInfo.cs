using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A texture listed in a GUITextureAtlas, named for use in the DB.
	/// </summary>
	public class GUITextureInfo : ScriptableObject
	{
		public GUITextureAtlas atlas;
		public string textureName;
	}
}
