/*
 * Small game helpers: a null-safe getter, loading and saving a module's settings through its DB
 * item, a random pronounceable word (bot names), and clearing a singleton field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Vellatix.Dirt
{
	public static class GameUtils
	{
		const string Consonants = "bcdfghjklmnprstvz";
		const string Vowels = "aeiou";

		/// <summary>
		/// The selector's result, or default(TResult) when obj is null or a destroyed object.
		/// </summary>
		public static TResult SafeGet<T, TResult>(T obj, Func<T, TResult> selector)
		{
			return obj.IsNull() ? default(TResult) : selector(obj);
		}

		/// <summary>
		/// Hands the settings of the component's DB item to load.
		/// </summary>
		public static void LoadSettings(Component component, Action<IDictionary<string, object>> load)
		{
			var info = component.GetDBItem();
			if (info == null)
			{
				Debug.LogErrorFormat("No DB item for {0}", component);
				return;
			}
			load(info.settings);
		}

		/// <summary>
		/// Lets save write into the settings of the component's DB item and stores them at once.
		/// </summary>
		public static void SaveSettings(Component component, Action<IDictionary<string, object>> save)
		{
			var info = component.GetDBItem();
			if (info == null)
			{
				Debug.LogErrorFormat("No DB item for {0}", component);
				return;
			}
			save(info.settings);
			info.UpdateSettings(true);
		}

		/// <summary>
		/// A capitalized word of alternating consonants and vowels, from minLength up to but not
		/// including maxLength letters.
		/// </summary>
		public static string GenerateWord(int minLength, int maxLength)
		{
			var length = Random.Range(minLength, maxLength);
			var word = new StringBuilder(length);
			var vowel = Random.Range(0, 2) == 0;
			for (int i = 0; i < length; i++)
			{
				var letters = vowel ? Vowels : Consonants;
				var letter = letters[Random.Range(0, letters.Length)];
				word.Append(i == 0 ? char.ToUpperInvariant(letter) : letter);
				vowel = !vowel;
			}
			return word.ToString();
		}

		/// <summary>
		/// Clears the singleton field when it still points to this object.
		/// </summary>
		public static void ClearInstance<T>(T script, ref T instance) where T : UnityEngine.Object
		{
			if (instance == script)
				instance = null;
		}
	}
}
