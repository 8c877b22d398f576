/*
 * Generic wrappers around System.Enum for listing values and names, parsing names, and testing or
 * setting bit flags on enum and int values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix {
    public static class EnumUtils {
        #region Functions
        public static IEnumerable<T> GetValues<T>() {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static string[] GetNames<T>() {
            return Enum.GetNames(typeof(T));
        }

        /// <summary>
        /// True when the two values share any bit, or when the flag is zero; e.g. value 5 with flag
        /// 4 is true, with flag 2 false.
        /// </summary>
        public static bool IsFlag(this Enum enumValue, Enum enumFlag) {
            int value = Convert.ToInt32(enumValue);
            int flag = Convert.ToInt32(enumFlag);
            return (value & flag) > 0 || flag == 0;
        }

        public static bool IsFlag(this Int32 intVal, Enum enumFlag) {
            int flag = Convert.ToInt32(enumFlag);
            return (intVal & flag) > 0;
        }

        /// <summary>
        /// Sets or clears the flag's bits: 5 with flag 2 set gives 7, and 5 with flag 4 cleared
        /// gives 1.
        /// </summary>
        public static int SetFlag(this Int32 x, Enum enumFlag, bool use) {
            int flag = Convert.ToInt32(enumFlag);
            return use ? (x | flag) : (x & ~flag);
        }

        public static T EnumFromName<T>(this string name) {
            return EnumFromName<T>(name, false);
        }

        public static T EnumFromName<T>(this string name, bool ignoreCase) {
            return (T)Enum.Parse(typeof(T), name, ignoreCase);
        }

        /// <summary>
        /// Matches only against each value's ToString text, so numeric strings never match; null or
        /// empty input returns false with result left at default.
        /// </summary>
        public static bool TryParseEnum<T>(this string name, bool ignoreCase, out T result) {
            result = default(T);
            if (string.IsNullOrEmpty(name)) {
                return false;
            }
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            foreach (T val in GetValues<T>()) {
                if (val.ToString().Equals(name, comparison)) {
                    result = val;
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
