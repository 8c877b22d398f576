using UnityEngine;

namespace Vellatix.NGUI
{
	/// <summary>
	/// A sprite of an NGUI atlas, named for use in the DB.
	/// </summary>
	public class GUISpriteInfo : ScriptableObject
	{
		public UIAtlas atlas;
		public string spriteName;
	}
}
