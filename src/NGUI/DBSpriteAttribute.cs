namespace Vellatix.NGUI
{
	/// <summary>
	/// Declares a GUISpriteInfo asset of a DB item under the key ("Sprite" by default).
	/// </summary>
	public class DBSpriteAttribute : DBObjectAttribute
	{
		public DBSpriteAttribute() : this("Sprite")
		{
		}

		public DBSpriteAttribute(string key) : base(key, typeof(GUISpriteInfo))
		{
		}
	}
}
