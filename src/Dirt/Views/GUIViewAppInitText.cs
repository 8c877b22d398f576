/*
 * Shows a startup message that steps through a per-language list as initialization progresses.
 * PrepareText, run from the editor context menu, fills languageTextArrays from each LanguageInfo
 * in the DB and its InitText custom text. On show, the language comes from the saved localization
 * setting, then the system language, then defaultLanguage. A coroutine then maps
 * AppEnterPoint.initProgress onto an index into that language's list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Vellatix;

namespace Vellatix.Dirt.Views {
public class GUIViewAppInitText : GUIView
{
	[Serializable]
	public class LanguageText
	{
		public SystemLanguage language;

		public string[] textArray;
	}

	public SettingInfo localizationSetting;

	public SystemLanguage defaultLanguage = SystemLanguage.English;

	public float refreshDelay;

	public LanguageText[] languageTextArrays;

	public string currentText {
		get;
		private set;
	}

	List<string> _textList;

	public int currentTextIndex {
		get {
			// Spreads progress over the list, for example 5 texts at progress 0.6 gives Lerp(0, 4,
			// 0.6) = 2.4, which rounds to index 2.
			return Mathf.RoundToInt(Mathf.Lerp(0, _textList.Count - 1, AppEnterPoint.initProgress));
		}
	}

	[ContextMenu("Prepare text")]
	public void PrepareText()
	{
		languageTextArrays = ArrayUtils.SelectArray(DB.GetItems<LanguageInfo>(), l => {
			var data = new LanguageText();
			// The LanguageInfo's name must match a SystemLanguage enum name for the parse.
			data.language = EnumUtils.EnumFromName<SystemLanguage>(l.name);
			data.textArray = ArrayUtils.CreateCopy(DBUtils.Load<AppCustomText>(l, "InitText").appInit);
			return data;
		});
	}

	protected override void OnShow ()
	{
		currentText = string.Empty;
		var texts = LoadCurrentLanguage();
		// Requires a matching entry, at least for defaultLanguage, since the lookup result is
		// dereferenced here.
		_textList = texts.textArray.ToList();
		// An empty list starts no coroutine, so currentText stays empty.
		if (_textList.Count > 0) {
			StartCoroutine(C_UpdateText());
		}
	}

	LanguageText LoadCurrentLanguage()
	{
		if (localizationSetting.writed) {
			var usedLanguage = FindText(localizationSetting.text);
			if (usedLanguage != null)
				return usedLanguage;
		}
		var systemLangText = FindText(Application.systemLanguage);
		if (systemLangText != null) {
			return systemLangText;
		}
		var def = FindText(defaultLanguage);
		return def;
	}

	LanguageText FindText(string languageName)
	{
		// Compares against the enum's name, such as "English", because the setting stores the
		// language as text.
		return languageTextArrays.FirstOrDefault(l => l.language.ToString() == languageName);
	}

	LanguageText FindText(SystemLanguage language)
	{
		return languageTextArrays.FirstOrDefault(l => l.language == language);
	}

	IEnumerator C_UpdateText()
	{
		var usedIndex = -1;
		while (showed) {
			// Waits frame by frame until progress points past the last shown index, so the text
			// only moves forward and each index is shown at most once.
			while(usedIndex >= currentTextIndex) {
				yield return 0;
			}
			usedIndex = currentTextIndex;
			currentText = _textList[usedIndex];
			// Notifies bindings that currentText changed.
			OnBehaviourUpdated();
		}
	}
}
}
