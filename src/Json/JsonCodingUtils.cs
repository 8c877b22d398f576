/*
 * Bridges JSON dictionaries and types that encode or decode themselves. Reading turns a dictionary
 * value into an object, through a constructor that takes the dictionary (IJsonCoding) or a
 * parameterless constructor followed by Decode (IJsonDecoding). Writing asks the object to Encode
 * itself into a fresh dictionary. The Try/Get wrappers plug these converters into JsonBaseUtils,
 * so defaults apply on a missing key or a non-dictionary value.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Vellatix.Json
{
    public static class JsonCodingUtils
    {
        #region IJsonCoding

        /// <summary>
        /// Succeeds only if the raw value is a dictionary. A null, a string or a list gives false,
        /// so callers fall back to their default.
        /// </summary>
        public static bool ConvertToCoding<T>(object jsonValue, out T value) where T : IJsonCoding
        {
            IDictionary<string, object> jsonObject;

            if (JsonBaseUtils.TryCastFrom(jsonValue, out jsonObject))
            {
                value = jsonObject.CreateCoding<T>();
                return true;
            }

            value = default(T);
            return false;
        }

        public static TryConvertToJsonFormat<T> GetConvertFromCoding<T>(this IDictionary<string, object> jsonObject)
            where T : IJsonCoding
        {
            // The local function captures jsonObject, so every encoded child is created by
            // JsonValuesUtils.CreateEmpty from that parent.
            bool gen(T coding, out object jsonValue)
            {
                var jsonObjectItem = JsonValuesUtils.CreateEmpty(jsonObject);
                coding.Encode(jsonObjectItem);
                jsonValue = jsonObjectItem;
                return true;
            }

            return gen;
        }

        /// <summary>
        /// Unlike GetConvertFromCoding, this always encodes into a plain Dictionary.
        /// </summary>
        public static bool ConvertFromCoding(IJsonCoding value, out object jsonValue)
        {
            var codingJsonObject = new Dictionary<string, object>();
            value.Encode(codingJsonObject);
            jsonValue = codingJsonObject;
            return true;
        }

        /// <summary>
        /// T must have a public constructor taking the dictionary; otherwise
        /// Activator.CreateInstance throws MissingMethodException.
        /// </summary>
        public static T CreateCoding<T>(this IDictionary<string, object> jsonObject) where T : IJsonCoding
        {
            return (T) Activator.CreateInstance(typeof (T), jsonObject);
        }

        public static bool TryGetCoding<T>(this IDictionary<string, object> jsonObject, string key, out T value,
            T defaultValue = default(T))
            where T :
            IJsonCoding
        {
            return jsonObject.TryGet(ConvertToCoding, key, out value, defaultValue);
        }

        public static T GetCoding<T>(this IDictionary<string, object> jsonObject, string key,
            T defaultValue = default(T)) where T : IJsonCoding
        {
            return jsonObject.GetValue(ConvertToCoding, key, defaultValue);
        }

        public static void Set(this IDictionary<string, object> jsonObject, string key, IJsonCoding value)
        {
            jsonObject.Set(GetConvertFromCoding<IJsonCoding>(jsonObject), key, value);
        }

        public static void SetCodings<T>(this IDictionary<string, object> jsonObject, string key,
            IEnumerable<T> value) where T : IJsonCoding
        {
            jsonObject.Set(GetConvertFromCoding<T>(jsonObject), key, value);
        }

        #endregion

        #region IJsonDecoding

        public static bool ConvertToDecoding<T>(object jsonValue, out T value) where T : IJsonDecoding
        {
            IDictionary<string, object> jsonObject;

            if (JsonBaseUtils.TryCastFrom(jsonValue, out jsonObject))
            {
                value = jsonObject.CreateDecoding<T>();
                return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// T needs a parameterless constructor. Decode runs on the new instance, and that instance
        /// is returned.
        /// </summary>
        public static T CreateDecoding<T>(this IDictionary<string, object> jsonObject) where T : IJsonDecoding
        {
            var value = Activator.CreateInstance<T>();
            value.Decode(jsonObject);
            return value;
        }

        public static bool TryGetDecoding<T>(this IDictionary<string, object> jsonObject, string key, out T value,
            T defaultValue = default(T)) where T : IJsonDecoding
        {
            return jsonObject.TryGet(ConvertToDecoding, key, out value, defaultValue);
        }

        public static T GetDecoding<T>(this IDictionary<string, object> jsonObject, string key,
            T defaultValue = default(T)) where T : IJsonDecoding
        {
            return jsonObject.GetValue(ConvertToDecoding, key, defaultValue);
        }

        public static IEnumerable<T> GetDecodings<T>(this IDictionary<string, object> jsonObject, string key)
            where T : IJsonDecoding
        {
            return jsonObject.GetEnumerable<T>(ConvertToDecoding<T>, key);
        }

        #endregion
    }
}
