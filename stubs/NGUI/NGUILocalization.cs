// Stand-in for the NGUI library (Localization): the chosen language, kept in PlayerPrefs, and the known languages,
// read from the header line of the "Localization" text asset in Resources (KEY,English,Russian,...).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	const string LanguageKey = "Language";

	static string[] _languages;
	static bool _loaded;
	static string _language;

	/// <summary>Languages named in the localization asset's header, or null when there is no such asset.</summary>
	public static string[] knownLanguages
	{
		get
		{
			if (!_loaded) LoadLanguages();
			return _languages;
		}
	}

	/// <summary>
	/// The chosen language: the saved one, else the first known one, else English. Setting it saves it and
	/// broadcasts OnLocalize under every GUI root.
	/// </summary>
	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(_language))
			{
				string[] known = knownLanguages;
				string fallback = known != null && known.Length > 0 ? known[0] : "English";
				_language = PlayerPrefs.GetString(LanguageKey, fallback);
			}
			return _language;
		}
		set
		{
			if (string.IsNullOrEmpty(value) || value == language) return;
			_language = value;
			PlayerPrefs.SetString(LanguageKey, value);
			foreach (UIRoot root in new List<UIRoot>(UIRoot.list))
			{
				if (root != null) root.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	static void LoadLanguages()
	{
		_loaded = true;
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null || string.IsNullOrEmpty(asset.text)) return;
		string header = asset.text.Split('\n')[0].Trim('\r', '\uFEFF');
		string[] cells = header.Split(',');
		List<string> names = new List<string>();
		for (int i = 1; i < cells.Length; ++i)
		{
			string name = cells[i].Trim().Trim('"');
			if (name.Length > 0) names.Add(name);
		}
		_languages = names.ToArray();
	}
}
