namespace Vellatix
{
	/// <summary>
	/// A scene of the app. The item's name is the scene's name; a prefab scene is built from the
	/// item's prefab inside the shared prefab scene.
	/// </summary>
	[DBPrefab]
	public class SceneInfo : DBItem
	{
		/// <summary>Whether the scene goes on the back stack.</summary>
		public bool stack = true;
		/// <summary>Whether the scene is the item's prefab rather than a scene of its own.</summary>
		public bool sceneIsPrefab;
		/// <summary>Whether the GUI frames are saved with the scene's state.</summary>
		public bool saveGUI;
	}
}
