/*
 * Resolves the app language and pushes it into DBText.currentLanguage whenever the setting
 * updates.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class LanguageSetting : AppSetting
	{
		#region Editor fields

		public SystemLanguage defaultLanguage;

		#endregion

		#region Properties

		public SystemLanguage systemLanguage
		{
			get
			{
				return Application.systemLanguage;
			}
		}

		public LanguageInfo currentLanguage
		{
			get
			{
				return info.GetItem< LanguageInfo >() ?? GetDefaultLanguage();
			}
		}

		#endregion

		protected override void OnUpdateSetting()
		{
			LanguageInfo language = currentLanguage;

			if( language == null )
			{
				Debug.LogError( "Current language is null" );
			}

			DBText.currentLanguage = language;
			// Writing the resolved language back stores any fallback, so the next update reads it
			// directly.
			info.item = language;
		}


		protected virtual LanguageInfo GetDefaultLanguage()
		{
			// Looks up the item named after the device language, for example SystemLanguage.German
			// gives "German". A missing or disabled match falls back to the item named after
			// defaultLanguage.
			LanguageInfo language = DB.GetItem< LanguageInfo >( systemLanguage.ToString() );

			return language == null || !language.enabled ? DB.GetItem< LanguageInfo >( defaultLanguage.ToString() ) : language;
		}
	}
}
