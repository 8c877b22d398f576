namespace Vellatix
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;

	public static class StringUtils
	{
		public const char DefaultWhitespace = ' ';

		#region Format / Fmt

		public static string Fmt(this string pattern, object arg)
		{
			return string.Format(pattern, arg);
		}

		public static string Fmt(this string pattern, params object[] args)
		{
			return string.Format(pattern, args);
		}

		#endregion

		#region GetStableHashCode

		/// <summary>A hash of the characters that is the same on every run, unlike string.GetHashCode.</summary>
		public static int GetStableHashCode(this string s)
		{
			// Each character is folded into the running hash, starting from 0, so an empty string
			// hashes to 0.
			var hashcode = 0;
			foreach (var c in s)
				hashcode = hashcode.MergeHashcode(c);
			return hashcode;
		}

		#endregion

		#region IsNullOrEmpty

		public static bool IsNullOrEmpty(this string s)
		{
			return string.IsNullOrEmpty(s);
		}

		#endregion

		#region DecodeEncodedNonAsciiCharacters

		/// <summary>Decodes unicode characters</summary>
		public static string DecodeEncodedNonAsciiCharacters(this string value)
		{
			return Regex.Replace(
			                     value,
			                     @"\\u(?<Value>[a-fA-F0-9]{4})",
			                     m => {
				                     return ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString();
			                     });
		}

		#endregion

		#region BASE64

		public static string ToBase64(this string str)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(str);
			return Convert.ToBase64String(bytes);
		}

		public static string FromBase64(this string str)
		{
			// Convert.FromBase64String throws FormatException on text that is not valid Base64.
			byte[] bytes = Convert.FromBase64String(str);
			return Encoding.UTF8.GetString(bytes);
		}

		#endregion

		#region Mask

		public static bool ContainsMask(this string s, string mask)
		{
			// Null or empty text counts as matching any mask. The search ignores case.
			if (string.IsNullOrEmpty(s)) return true;
			if (s.IndexOf(mask, StringComparison.OrdinalIgnoreCase) < 0) return false;

			return true;
		}

		/// <param name="mask">Root words like 'Monkey Adventure'</param>
		public static string[] GetMaskParts(string mask)
		{
			// Example: '  Monkey   Adventure ' becomes the two parts Monkey and Adventure. An
			// empty mask gives no parts.
			return string.IsNullOrEmpty(mask) ? ArrayUtils.EmptyArray<string>() : ClearText(mask).Split(' ');
		}

		public static bool ContainsMaskParts(string s, string[] maskParts)
		{
			// Every part must appear somewhere in the text, in any order. With no parts the result
			// is true.
			return maskParts.All(m => ContainsMask(s, m));
		}

		#endregion

		#region Symbols

		public static string RemoveSymbols(this string s, string symbols)
		{
			if (string.IsNullOrEmpty(symbols)) return s;
			var builder = new StringBuilder(s.Length);
			for(int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				// Each character found anywhere in symbols is dropped.
				if(symbols.IndexOf(ch) == -1)
				{
					builder.Append(ch);
				}
			}
			return builder.ToString();
		}

		#endregion

		#region Whitespace

		public static readonly char[] whitespaseChars = new[] {
			'\x0009',
			'\x000a',
			'\x000b',
			'\x000c',
			'\x000d',
			'\x0020',
			'\x0085',
			'\x00a0',
			'\x1680',
			'\x180e',
			'\x2000',
			'\x2001',
			'\x2002',
			'\x2003',
			'\x2004',
			'\x2005',
			'\x2006',
			'\x2007',
			'\x2008',
			'\x2009',
			'\x200a',
			'\x200b',
			'\x2028',
			'\x2029',
			'\x202f',
			'\x205f',
			'\x3000',
			'\xfeff',
		};

		public static string ClearText(string text)
		{
			return ClearText(text, whitespaseChars, StringUtils.DefaultWhitespace);
		}

		/// <summary>
		/// Example: '\ta  b ' becomes 'a b': the tab turns into a space, the ends are trimmed and
		/// the double space is collapsed.
		/// </summary>
		public static string ClearText(string text, char[] whitespaseChars, char whitespace)
		{
			var chars = new List<char>(text.ToCharArray());

			var isChanged = false;

			for(int i = 0; i < chars.Count; i++)
			{
				var ch = chars[i];
				// Characters that already equal the target whitespace are not counted as a change.
				if(ch != whitespace && whitespaseChars.Contains(ch))
				{
					chars[i] = whitespace;
					isChanged = true;
				}
			}

			while(chars.Count > 0 && chars[0] == whitespace)
			{
				chars.RemoveAt(0);
				isChanged = true;
			}

			while(chars.Count > 0 && chars[chars.Count - 1] == whitespace)
			{
				chars.RemoveAt(chars.Count - 1);
				isChanged = true;
			}

			// Runs left after trimming are collapsed. Stepping i back checks the same position
			// again after each removal.
			for(int i = 1; i < chars.Count; i++)
			{
				var prev = chars[i - 1];
				var ch = chars[i];

				if(prev == whitespace && ch == whitespace)
				{
					chars.RemoveAt(i);
					i--;
					isChanged = true;
				}
			}

			// Unchanged input returns the original string instance.
			if(!isChanged)
			{
				return text;
			}
			return new string(chars.ToArray());
		}

		#endregion
	}
}
