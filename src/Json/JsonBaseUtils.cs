/*
 * Generic helpers that read and write values in a string-keyed JSON dictionary through converter
 * delegates. The converter decides whether a raw value is acceptable, and the overloads fall back
 * to a default when a key is missing or conversion fails. Every entry point rejects a null
 * dictionary first.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Json
{
    public static class JsonBaseUtils
    {
        /// <summary>
        /// Throws NullReferenceException itself, so a null dictionary fails with this message
        /// rather than at a later call.
        /// </summary>
        public static void CheckJsonObject(this IDictionary<string, object> jsonObject)
        {
            if (jsonObject == null)
            {
                throw new NullReferenceException("JsonObject can't be null");
            }
        }

        #region Basic

        public delegate bool TryGetDelegate<T>(IDictionary<string, object> jsonObject, string key, out T value,
            T defualtValue);

        /// <summary>
        /// The out value is reset to default(T) first, so a missing key leaves it at default. The
        /// converter runs only when the key exists.
        /// </summary>
        public static bool TryGet<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format,
            string key, out T value)
        {
            CheckJsonObject(jsonObject);

            object jsonValue;

            value = default(T);
            return jsonObject.TryGetValue(key, out jsonValue) && format(jsonValue, out value);
        }

        /// <summary>
        /// Returns false and substitutes defaultValue both when the key is missing and when the
        /// converter rejects the value.
        /// </summary>
        public static bool TryGet<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format,
            string key, out T value, T defaultValue)
        {
            if (!TryGet(jsonObject, format, key, out value))
            {
                value = defaultValue;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null input returns false. A failed cast is swallowed and also returns false. Unboxing
        /// needs the exact type: a boxed int read as long fails here, while a boxed long read as
        /// long succeeds.
        /// </summary>
        public static bool TryCastFrom<T>(this object jsonValue, out T value)
        {
            var converted = false;

            value = default(T);
            try
            {
                if (jsonValue != null)
                {
                    value = (T) jsonValue;
                    converted = true;
                }
            }
            catch (InvalidCastException)
            {
            }

            return converted;
        }


        public static bool TryGetAndCast<T>(this IDictionary<string, object> jsonObject, string key, out T value,
            T defaultValue = default(T))
        {
            return jsonObject.TryGet(TryCastFrom, key, out value, defaultValue);
        }

        /// <summary>
        /// Unlike TryGet, this returns the value directly. defaultValue replaces it on a missing
        /// key or a failed conversion.
        /// </summary>
        public static T GetValue<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format,
            string key, T defaultValue = default(T))
        {
            CheckJsonObject(jsonObject);
            object jsonValue;

            T value;

            if (!jsonObject.TryGetValue(key, out jsonValue) || !format(jsonValue, out value))
            {
                value = defaultValue;
            }

            return value;
        }

        /// <summary>
        /// The result is whatever tryGet writes to its out parameter; the bool it returns is
        /// ignored.
        /// </summary>
        public static T GetValue<T>(this IDictionary<string, object> jsonObject, TryGetDelegate<T> tryGet,
            string key, T defaultValue = default(T))
        {
            CheckJsonObject(jsonObject);
            T value;

            tryGet(jsonObject, key, out value, defaultValue);

            return value;
        }

        /// <summary>
        /// The dictionary is changed only when the converter succeeds; a failed conversion leaves
        /// any existing entry as it was.
        /// </summary>
        public static bool TrySet<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format,
            string key, T value)
        {
            CheckJsonObject(jsonObject);
            object jsonValue;

            if (format(value, out jsonValue))
            {
                jsonObject[key] = jsonValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// On a failed conversion, defaultJsonValue overwrites the key, so the key is always
        /// present afterwards.
        /// </summary>
        public static bool TrySet<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format,
            string key, T value, object defaultJsonValue)
        {
            if (!TrySet(jsonObject, format, key, value))
            {
                jsonObject[key] = defaultJsonValue;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always writes the key, using defaultJsonValue (null unless given) when conversion fails.
        /// </summary>
        public static void Set<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format,
            string key, T value, object defaultJsonValue = null)
        {
            CheckJsonObject(jsonObject);
            object jsonValue;

            jsonObject[key] = format(value, out jsonValue) ? jsonValue : defaultJsonValue;
        }

        public static void Set(this IDictionary<string, object> jsonObject, string key, object value)
        {
            Set(jsonObject, TryCastTo, key, value);
        }

        /// <summary>
        /// Identity converter: stores the object unchanged and never fails.
        /// </summary>
        public static bool TryCastTo(object value, out object jsonValue)
        {
            jsonValue = value;
            return true;
        }

        #endregion
    }
}
