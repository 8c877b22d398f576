/*
 * Static localization table that maps text keys to strings, loaded lazily from each language's
 * "Text" JSON asset. CheckLoad fills it from the default language and then from the current one.
 * Every lookup goes through GetLocales, so the table loads on first use. Changing the language or
 * calling ReloadText empties the table, reloads it and raises textChanged, and textLoaded fires
 * after each load. The DBItem extensions build keys from the item name, "@" and the key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
    public static class DBText
    {
		public const string Separator = "@";

		public static SystemLanguage defaultLanguage = SystemLanguage.English;

		private static readonly Dictionary<string, string> _locales = new Dictionary<string, string>();
		
		public static event System.Action textLoaded;
		public static event System.Action textChanged;
		
        private static LanguageInfo _currentLanguage;
		public static LanguageInfo currentLanguage
		{
			get
			{
				return _currentLanguage;
			}
			set
			{
				SetCurrentLanguage(value);
			}
		}

		public static LanguageInfo GetLanguage(string name)
		{
			LanguageInfo item = DB.GetItem<LanguageInfo>(name);
			// A disabled language is reported as absent, the same as an unknown name.
			if(item != null && !item.enabled)
			{
				return null;
			}
			return item;
		}

		public static LanguageInfo GetLanguage(SystemLanguage language)
		{
			return GetLanguage(language.ToString());
		}

		public static Dictionary<string, string> GetLocales()
		{
			CheckLoad();
			return _locales;
		}
		
		public static void SetCurrentLanguage(LanguageInfo language)
		{
			// Setting the same language again neither reloads the text nor raises textChanged.
			if(_currentLanguage != language)
			{
				_currentLanguage = language;

				ReloadText();
			}
		}

		public static void ReloadText()
		{
			Reset();

			CheckLoad();
			
			textChanged.SafeInvoke();
		}

		private static void LoadLanguage(SystemLanguage language)
		{
			LanguageInfo info = GetLanguage(language);
			if(info == null)
			{
				Debug.LogWarning("No LanguageInfo with name: " + language);
				return;
			}

			LoadLanguage(info);
		}

		private static void LoadLanguage(LanguageInfo langInfo)
		{
			TextAsset text = langInfo.Load<TextAsset>("Text");

			// A null parse result is treated as an empty table.
			Vellatix.Json.Hash hash = Vellatix.Json.Hash.FromString(text.text) ?? new Vellatix.Json.Hash();
			foreach(var entry in hash)
			{
				_locales[entry.Key] = entry.Value.ToString();
			}
		}
		
		private static bool _loaded;
		private static void Reset()
		{
			_locales.Clear();

			_loaded = false;
		}
		
		private static void CheckLoad()
		{
			if(!_loaded)
			{
				_locales.Clear();
				
				LoadLanguage(defaultLanguage);

				// Later loads overwrite earlier keys, so current-language text replaces default
				// text, and any key it lacks keeps the default string.
				if(_currentLanguage != null)
				{
					LoadLanguage(_currentLanguage);
				}

				_loaded = true;

				textLoaded.SafeInvoke();
			}
		}

		public static string GetTextKey(this DBItem item, string key)
		{
			if(string.IsNullOrEmpty(key))
			{
				return item.name;
			}

			// For an item named Sword and the key desc this gives "Sword@desc"; an empty key gives
			// just "Sword".
			return item.name + Separator + key;
		}
		
		public static string GetText(this DBItem item, string key)
		{
			string fullKey = item.GetTextKey(key);
			
			return fullKey.Localize();
		}

		public static string GetText(this DBItem item, string key, object arg)
		{
			string fullKey = item.GetTextKey(key);
			
			return fullKey.Localize(arg);
		}

		public static string GetText(this DBItem item, string key, params object[] args)
		{
			string fullKey = item.GetTextKey(key);
			
			return fullKey.Localize(args);
		}

		public static bool HasLocale(this DBItem item, string key)
		{
			string fullKey = item.GetTextKey(key);
			
			return fullKey.IsLocalized();
		}

		public static string Localize(this string key)
		{
			string text;
			if(!GetLocales().TryGetValue(key, out text))
			{
				// A missing key returns the key itself, so the formatting overloads then format
				// the key string.
				return key;
			}
			return text;
		}

		public static string Localize(this string key, object arg)
		{
			return string.Format(key.Localize(), arg);
		}

		public static string Localize(this string key, params object[] args)
		{
			return string.Format(key.Localize(), args);
		}

		public static bool IsLocalized(this string key)
		{
			return GetLocales().ContainsKey(key);
		}

		public static bool TryLocalize(this string key, out string text)
		{
			// The key doubles as the fallback text.
			return key.TryLocalize(out text, key);
		}

		public static bool TryLocalize(this string key, out string text, string defaultText)
		{
			if (GetLocales().TryGetValue(key, out text))
			{
				return true;
			}

			text = defaultText;
			return false;
		}
    }
}
