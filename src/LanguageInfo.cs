namespace Vellatix
{
	/// <summary>
	/// A language of the app. The item's name is the SystemLanguage name and its text asset holds
	/// the translated texts.
	/// </summary>
	[DBTextAsset]
	public class LanguageInfo : DBItem
	{
		public bool enabled = true;
	}
}
