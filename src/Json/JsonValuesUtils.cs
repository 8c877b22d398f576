/*
 * Reads and writes typed values in a JSON object held as IDictionary<string, object>, whose values
 * are boxed primitives, strings, IList arrays and nested dictionaries. Each type has a ConvertTo*
 * function that turns a raw JSON value into the typed value, and some types also have a
 * ConvertFrom* function for the reverse. Thin TryGet, Get* and Set extension methods pass these
 * functions as delegates to shared TryGet, GetValue and Set overloads. Narrower converters are
 * built on wider ones: int, enum and Color go through long, float goes through double, and Vector2
 * goes through Vector3. The bool, double and long converters try a direct cast first and then
 * parse the value's string form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using UnityEngine;

namespace Vellatix.Json
{
	public static partial class JsonValuesUtils
	{
		/// <summary>
		/// Convert.ToString turns null into an empty string, so value is never null even on
		/// failure; success means only that jsonValue was present, e.g. 42 gives "42" and true,
		/// null gives "" and false.
		/// </summary>
		public static bool ConvertToString(object jsonValue, [NotNullWhen(true)] out string value)
		{
			value = Convert.ToString(jsonValue);
			return jsonValue != null;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out string value, string defaultValue = null)
		{
			return jsonObject.TryGet(ConvertToString, key, out value, defaultValue);
		}

		/// <summary>
		/// Defaults to an empty string, unlike the string TryGet, whose default is null.
		/// </summary>
		public static string GetString(this IDictionary<string, object> jsonObject, string key, string defaultValue = "")
		{
			return jsonObject.GetValue(ConvertToString, key, defaultValue);
		}

		/// <summary>
		/// The string fallback accepts "true" or "false" in any letter case, but a number such as 1
		/// becomes "1" and fails, leaving value false.
		/// </summary>
		public static bool ConvertToBoolean(object jsonValue, out bool value)
		{
			if(jsonValue.TryCastFrom(out value))
				return true;

			if(ConvertToString(jsonValue, out var str) && bool.TryParse(str, out value))
				return true;

			value = default;
			return false;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out bool value, bool defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToBoolean, key, out value, defaultValue);
		}

		public static bool GetBool(this IDictionary<string, object> jsonObject, string key, bool defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToBoolean, key, defaultValue);
		}

		/// <summary>
		/// The string fallback uses double.TryParse with the current culture, so the decimal
		/// separator it expects depends on the machine's settings.
		/// </summary>
		public static bool ConvertToDouble(object jsonValue, out double value)
		{
			if(jsonValue.TryCastFrom(out value))
				return true;

			if(ConvertToString(jsonValue, out var str) && double.TryParse(str, out value))
				return true;

			value = default;
			return false;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out double value, double defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToDouble, key, out value, defaultValue);
		}

		public static double GetDouble(this IDictionary<string, object> jsonObject, string key, double defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToDouble, key, defaultValue);
		}

		/// <summary>
		/// A fractional string such as "3.7" fails long.TryParse here and is not rounded.
		/// </summary>
		public static bool ConvertToInt64(object jsonValue, out long value)
		{
			if(jsonValue.TryCastFrom(out value))
				return true;

			if(ConvertToString(jsonValue, out var str) && long.TryParse(str, out value))
				return true;

			value = default;
			return false;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out long value, long defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToInt64, key, out value, defaultValue);
		}

		public static long GetInt64(this IDictionary<string, object> jsonObject, string key, long defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToInt64, key, defaultValue);
		}

		/// <summary>
		/// Goes through the double converter and then narrows, so precision beyond float is lost,
		/// and a double larger than float.MaxValue becomes infinity.
		/// </summary>
		public static bool ConvertToSingle(object jsonValue, out float value)
		{
			if(ConvertToDouble(jsonValue, out var tmp))
			{
				value = (float)tmp;
				return true;
			}

			value = default;
			return false;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out float value, float defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToSingle, key, out value, defaultValue);
		}

		public static float GetSingle(this IDictionary<string, object> jsonObject, string key, float defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToSingle, key, defaultValue);
		}

		/// <summary>
		/// Goes through the long converter and narrows with a cast; in an unchecked context only
		/// the low 32 bits survive, so 4294967297 becomes 1.
		/// </summary>
		public static bool ConvertToInt32(object jsonValue, out int value)
		{
			if(ConvertToInt64(jsonValue, out var tmp))
			{
				value = (int)tmp;
				return true;
			}

			value = default;
			return false;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out int value, int defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToInt32, key, out value, defaultValue);
		}

		public static int GetInt32(this IDictionary<string, object> jsonObject, string key, int defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToInt32, key, defaultValue);
		}

		/// <summary>
		/// Enums are read as their integer value, and any integer is accepted, including one that
		/// names no member: 99 gives (T)99. A member name string such as "Red" fails the integer
		/// parse.
		/// </summary>
		public static bool ConvertToEnum<T>(object jsonValue, out T value)
		{
			if(ConvertToInt32(jsonValue, out var i))
			{
				value = (T)Enum.ToObject(typeof(T), i);
				return true;
			}

			value = default;
			return false;
		}

		/// <summary>
		/// Convert.ToInt32 throws OverflowException when the enum's underlying value lies outside
		/// the int range.
		/// </summary>
		public static bool ConvertFromEnum(Enum value, out object jsonValue)
		{
			jsonValue = Convert.ToInt32(value);
			return true;
		}

		public static bool TryGetEnum<T>(this IDictionary<string, object> jsonObject, string key, out T value, T defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToEnum, key, out value, defaultValue);
		}

		public static T GetEnum<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToEnum, key, defaultValue);
		}

		public static void Set(this IDictionary<string, object> jsonObject, string key, Enum value)
		{
			jsonObject.Set(ConvertFromEnum, key, value);
		}

		/// <summary>
		/// Reads any string that DateTime.TryParse accepts, not only the round-trip form written by
		/// ConvertFromDateTime.
		/// </summary>
		public static bool ConvertToDateTime(object jsonValue, out DateTime value)
		{
			if(ConvertToString(jsonValue, out var str) && DateTime.TryParse(str, out value))
				return true;

			value = default;
			return false;
		}

		/// <summary>
		/// The round-trip format keeps full tick precision and marks UTC or local values with their
		/// offset.
		/// </summary>
		public static bool ConvertFromDateTime(DateTime value, out object jsonValue)
		{
			jsonValue = value.ToString("O"); // ISO 8601
			return true;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out DateTime value, DateTime defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToDateTime, key, out value, defaultValue);
		}

		public static DateTime GetDateTime(this IDictionary<string, object> jsonObject, string key, DateTime defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToDateTime, key, defaultValue);
		}

		public static void Set(this IDictionary<string, object> jsonObject, string key, DateTime value)
		{
			jsonObject.Set(ConvertFromDateTime, key, value);
		}

		/// <summary>
		/// Null gives false, but a present value that is not valid base64 makes
		/// Convert.FromBase64String throw FormatException instead of returning false.
		/// </summary>
		public static bool ConvertToBytes(object jsonValue, out byte[] value)
		{
			if(ConvertToString(jsonValue, out var tmp))
			{
				value = Convert.FromBase64String(tmp);
				return true;
			}

			value = default;
			return false;
		}

		/// <summary>
		/// Convert.ToBase64String throws ArgumentNullException for a null array.
		/// </summary>
		public static bool ConvertFromBytes(byte[] value, out object jsonValue)
		{
			jsonValue = Convert.ToBase64String(value);
			return true;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out byte[] value, byte[] defaultValue = null)
		{
			return jsonObject.TryGet(ConvertToBytes, key, out value, defaultValue);
		}

		public static byte[] GetBytes(this IDictionary<string, object> jsonObject, string key, byte[] defaultValue = null)
		{
			return jsonObject.GetValue(ConvertToBytes, key, defaultValue);
		}

		public static void Set(this IDictionary<string, object> jsonObject, string key, byte[] value)
		{
			jsonObject.Set(ConvertFromBytes, key, value);
		}

		/// <summary>
		/// Each element is cast with (T), which for value types is an unboxing that needs the exact
		/// boxed type: an element stored as a boxed long throws InvalidCastException when T is int.
		/// An empty list gives an empty array.
		/// </summary>
		public static bool ConvertToArray<T>(object jsonValue, [NotNullWhen(true)] out T[] value)
		{
			if(jsonValue.TryCastFrom(out IList array))
			{
				value = new T[array.Count];
				for(int i = 0; i < value.Length; i++)
				{
					value[i] = (T)array[i];
				}
				return true;
			}

			value = default;
			return false;
		}

		public static bool TryGet<T>(this IDictionary<string, object> jsonObject, string key, [NotNullWhen(true)] out T[] value, T[] defaultValue = null)
		{
			return jsonObject.TryGet(ConvertToArray, key, out value, defaultValue);
		}

		public static T[] GetArray<T>(this IDictionary<string, object> jsonObject, string key, T[] defaultValue = null)
		{
			return jsonObject.GetValue(ConvertToArray, key, defaultValue);
		}

		/// <summary>
		/// Runs lazily as an iterator, so the key is looked up only when the sequence is
		/// enumerated. A missing or non-list value yields nothing, and elements that format rejects
		/// are skipped rather than ending the sequence.
		/// </summary>
		public static IEnumerable<T> GetEnumerable<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format, string key)
		{
			if(jsonObject.TryGetAndCast(key, out IList array))
			{
				foreach(var jsonValue in array)
				{
					if(format(jsonValue, out var value))
						yield return value;
				}
			}
		}

		/// <summary>
		/// Passes JsonBaseUtils.TryCastFrom&lt;T&gt; as the format to the overload above, so
		/// elements it rejects are skipped.
		/// </summary>
		public static IEnumerable<T> GetEnumerable<T>(this IDictionary<string, object> jsonObject, string key)
		{
			return jsonObject.GetEnumerable<T>(JsonBaseUtils.TryCastFrom<T>, key);
		}

		/// <summary>
		/// Enumerates value once, eagerly, into a new List&lt;object&gt; and drops items that
		/// format rejects, so the stored list can be shorter than the input; an empty input stores
		/// an empty list.
		/// </summary>
		public static void Set<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format, string key, IEnumerable<T> value)
		{
			var array = new List<object>();
			foreach(var val in value)
			{
				if(format(val, out var jsonVal))
					array.Add(jsonVal);
			}
			jsonObject.Set(key, array);
		}

		/// <summary>
		/// Colors are stored as one integer packed and unpacked by ColorUtils; reading goes through
		/// the int converter, so a string holding the number also works.
		/// </summary>
		public static bool ConvertToColor(object jsonValue, out Color value)
		{
			if(ConvertToInt32(jsonValue, out var tmp))
			{
				value = ColorUtils.Int32ToColor(tmp);
				return true;
			}

			value = default;
			return false;
		}

		public static bool ConvertFromColor(Color value, out object jsonValue)
		{
			jsonValue = ColorUtils.ColorToInt32(value);
			return true;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out Color value, Color defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToColor, key, out value, defaultValue);
		}

		public static Color GetColor(this IDictionary<string, object> jsonObject, string key, Color defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToColor, key, defaultValue);
		}

		public static void Set(this IDictionary<string, object> jsonObject, string key, Color value)
		{
			jsonObject.Set(ConvertFromColor, key, value);
		}

		/// <summary>
		/// Writes a three-element float array [x, y, z].
		/// </summary>
		public static bool ConvertFromVector3(Vector3 value, out object jsonValue)
		{
			jsonValue = new float[] { value.x, value.y, value.z };
			return true;
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out Vector3 value, Vector3 defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToVector3, key, out value, defaultValue);
		}

		public static Vector3 GetVector3(this IDictionary<string, object> jsonObject, string key, Vector3 defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToVector3, key, defaultValue);
		}

		public static void Set(this IDictionary<string, object> jsonObject, string key, Vector3 value)
		{
			jsonObject.Set(ConvertFromVector3, key, value);
		}

		/// <summary>
		/// Reads through the Vector3 converter and then uses Unity's implicit Vector3-to-Vector2
		/// conversion, which drops z.
		/// </summary>
		public static bool ConvertToVector2(object jsonValue, out Vector2 value)
		{
			if(ConvertToVector3(jsonValue, out var vector3))
			{
				value = vector3;
				return true;
			}

			value = default;
			return false;
		}

		/// <summary>
		/// Unity's implicit Vector2-to-Vector3 conversion sets z to 0, so a Vector2 is stored as
		/// [x, y, 0] and stays readable as a Vector3.
		/// </summary>
		public static bool ConvertFromVector2(Vector2 value, out object jsonValue)
		{
			return ConvertFromVector3(value, out jsonValue);
		}

		public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out Vector2 value, Vector2 defaultValue = default)
		{
			return jsonObject.TryGet(ConvertToVector2, key, out value, defaultValue);
		}

		public static Vector2 GetVector2(this IDictionary<string, object> jsonObject, string key, Vector2 defaultValue = default)
		{
			return jsonObject.GetValue(ConvertToVector2, key, defaultValue);
		}

		public static void Set(this IDictionary<string, object> jsonObject, string key, Vector2 value)
		{
			jsonObject.Set(ConvertFromVector2, key, value);
		}

		/// <summary>
		/// Unlike GetChild, passes T straight to TryGetAndCast together with the default.
		/// </summary>
		public static bool TryGetChild<T>(this IDictionary<string, object> jsonObject, string key, [NotNullWhen(true)] out T value, T defaultValue = default) where T : IDictionary<string, object>
		{
			return jsonObject.TryGetAndCast(key, out value, defaultValue);
		}

		/// <summary>
		/// Looks the child up as any IDictionary&lt;string, object&gt; and then casts it to T, so a
		/// child whose concrete type differs from T throws InvalidCastException rather than
		/// returning defaultValue.
		/// </summary>
		public static T GetChild<T>(this T jsonObject, string key, T defaultValue = default) where T : IDictionary<string, object>
		{
			return jsonObject.TryGetAndCast(key, out IDictionary<string, object> result) ? (T)result : defaultValue;
		}

		/// <summary>
		/// When the key is missing or its value does not cast to T, a new empty T is built with its
		/// parameterless constructor, stored under key through Set and returned.
		/// </summary>
		public static T GetChildOrCreate<T>(this T jsonObject, string key) where T : IDictionary<string, object>, new()
		{
			if(!jsonObject.TryGetAndCast(key, out T result))
			{
				result = new T();
				jsonObject.Set(key, result);
			}
			return result;
		}

		/// <summary>
		/// The new child is built by Activator.CreateInstance from the parent's runtime type, so
		/// that type needs a public parameterless constructor; otherwise MissingMethodException is
		/// thrown.
		/// </summary>
		public static IDictionary<string, object> GetChildOrCreate(this IDictionary<string, object> jsonObject, string key)
		{
			if(!jsonObject.TryGetAndCast(key, out IDictionary<string, object> result))
			{
				result = (IDictionary<string, object>)Activator.CreateInstance(jsonObject.GetType());
				jsonObject.Set(key, result);
			}
			return result;
		}

		/// <summary>
		/// Lazily yields the elements of the list under key that the default cast accepts as T,
		/// through GetEnumerable.
		/// </summary>
		public static IEnumerable<T> GetChildren<T>(this T jsonObject, string key) where T : IDictionary<string, object>
		{
			return jsonObject.GetEnumerable<T>(key);
		}

		/// <summary>
		/// Builds a new empty dictionary of the same runtime type as jsonObject, after
		/// CheckJsonObject has run on it.
		/// </summary>
		public static IDictionary<string, object> CreateEmpty(this IDictionary<string, object> jsonObject)
		{
			jsonObject.CheckJsonObject();
			return (IDictionary<string, object>)Activator.CreateInstance(jsonObject.GetType());
		}

		/// <summary>
		/// The JSON value is an item name that is looked up with DB.GetItem&lt;T&gt;; a name with
		/// no matching item gives null and false.
		/// </summary>
		public static bool ConvertToDBItem<T>(object jsonValue, out T value) where T : DBItem
		{
			if(ConvertToString(jsonValue, out var str))
			{
				value = DB.GetItem<T>(str);
				return value != null;
			}

			value = null;
			return false;
		}

		/// <summary>
		/// Writes the item's name, which ConvertToDBItem looks up again on read. When the item's
		/// bool conversion is false, the JSON value is null, but the conversion still reports
		/// success.
		/// </summary>
		public static bool ConvertFromDBItem(DBItem value, out object jsonValue)
		{
			jsonValue = value ? value.name : null;
			return true;
		}

		public static bool TryGetDBItem<T>(this IDictionary<string, object> jsonObject, string key, out T value, T defaultValue = null) where T : DBItem
		{
			return jsonObject.TryGet(ConvertToDBItem, key, out value, defaultValue);
		}

		public static T GetDBItem<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = null) where T : DBItem
		{
			return jsonObject.GetValue(ConvertToDBItem, key, defaultValue);
		}

		public static void Set(this IDictionary<string, object> jsonObject, string key, DBItem value)
		{
			jsonObject.Set(ConvertFromDBItem, key, value);
		}
	}
}
