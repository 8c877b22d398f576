namespace Vellatix
{
	/// <summary>
	/// Declares a GUITextureInfo asset of a DB item under the key ("Icon" by default).
	/// </summary>
	public class DBTextureInfoAttribute : DBObjectAttribute
	{
		public DBTextureInfoAttribute() : this("Icon")
		{
		}

		public DBTextureInfoAttribute(string key) : base(key, typeof(GUITextureInfo))
		{
		}
	}
}
