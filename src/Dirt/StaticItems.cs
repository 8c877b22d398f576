/*
 * Keeps one global set per type argument T; Add returns false for a duplicate, and Remove returns
 * false for an absent item.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public static class StaticItems<T>
    {
        public static ICollection<T> items { get { return _items; } }
        static readonly HashSet<T> _items = new HashSet<T>();

        public static bool Add(T item)
        {
            return _items.Add(item);
        }

        public static bool Remove(T item)
        {
            return _items.Remove(item);
        }
    }

    public static class StaticItemsUtils
    {
        /// <summary>
        /// T is inferred from the argument's compile-time type, which decides the set used.
        /// </summary>
        public static bool AddToItems<T>(this T item)
        {
            return StaticItems<T>.Add(item);
        }

        public static bool RemoveFromItems<T>(this T item)
        {
            return StaticItems<T>.Remove(item);
        }
    }
}
