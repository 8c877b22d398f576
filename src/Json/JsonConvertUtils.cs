/*
 * Deep-copies JSON dictionaries and lists so the copy shares no containers with its source. Every
 * nested dictionary is rebuilt as the chosen dictionary type, and every list becomes a
 * List<object>. Leaf values are carried over as they are. MergeFrom uses the same copy so merged
 * values stay independent of the source.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Json
{
    public static class JsonConvertUtils
    {
        public static TJsonObject ConvertJsonObject<TJsonObject>(this IDictionary<string, object> source)
            where TJsonObject : IDictionary<string, object>, new()
        {
            return CopyDict<TJsonObject>(source);
        }

        public static TJsonObject CloneJsonObject<TJsonObject>(this TJsonObject source)
            where TJsonObject : IDictionary<string, object>, new()
        {
            return CopyDict<TJsonObject>(source);
        }

        /// <summary>
        /// Recursion happens through CopyValue; deeply nested input deepens the call stack by one
        /// level per nesting.
        /// </summary>
        private static TJsonObject CopyDict<TJsonObject>(IDictionary<string, object> src)
            where TJsonObject : IDictionary<string, object>, new()
        {
            var dest = new TJsonObject();

            foreach (var key in src.Keys)
            {
                dest.Add(key, CopyValue<TJsonObject>(src[key]));
            }

            return dest;
        }

        private static IList CopyList<TJsonObject>(IList src) where TJsonObject : IDictionary<string, object>, new()
        {
            var dest = new List<object>(src.Count);

            foreach (var obj in src)
            {
                dest.Add(CopyValue<TJsonObject>(obj));
            }

            return dest;
        }

        /// <summary>
        /// Any IDictionary&lt;string, object&gt; becomes TJsonObject, whatever its original type.
        /// Any IList, arrays included, becomes List&lt;object&gt;. Strings, numbers and other
        /// objects are returned by reference.
        /// </summary>
        private static object CopyValue<TJsonObject>(object obj) where TJsonObject : IDictionary<string, object>, new()
        {
            if (obj is IDictionary<string, object>)
            {
                return CopyDict<TJsonObject>((IDictionary<string, object>) obj);
            }

            if (obj is IList)
            {
                return CopyList<TJsonObject>((IList) obj);
            }

            return obj;
        }

        /// <summary>
        /// Each source entry is copied before being written with AddOrSet, so later edits to source
        /// do not reach this object.
        /// </summary>
        public static void MergeFrom<TJsonObject>(this TJsonObject jsonObejct, IDictionary<string, object> source)
            where TJsonObject : IDictionary<string, object>, new()
        {
            foreach (var pair in source)
            {
                jsonObejct.AddOrSet(pair.Key, CopyValue<TJsonObject>(pair.Value));
            }
        }
    }
}
