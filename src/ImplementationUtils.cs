/*
 * Finds and caches, per DBItem, the ImplementationInfo entries whose target is that item, sorted
 * by priority. It also caches the subset that IAppPlatformableUtils reports as supported. Queries
 * read these cached arrays, and the first supported entry serves as the preferred implementation.
 * Both caches fill on the first query for an item, and DB.Clear does not empty them.
 */
using System.Collections.Generic;

namespace Vellatix
{
	public static class ImplementationUtils
	{
		private static readonly Dictionary<DBItem, ImplementationInfo[]> _implementations =
			new Dictionary<DBItem, ImplementationInfo[]>();

		private static readonly Dictionary<DBItem, ImplementationInfo[]> _supported = new Dictionary<DBItem, ImplementationInfo[]>();

		private static ImplementationInfo[] GetImplementationsArray(DBItem item)
		{
			ImplementationInfo[] implementations;

            if (!_implementations.TryGetValue(item, out implementations))
            {
                implementations = DB.GetItems<ImplementationInfo>().Where(i => i.target == item).ToArraySorted(i => i.priority);
				
				_implementations.Add(item, implementations);
            }

			return implementations;
		}

		public static IEnumerable<ImplementationInfo> GetImplementations(this DBItem item)
		{
			// Yielding one entry at a time hands callers a sequence rather than the cached array
			// itself.
			foreach (ImplementationInfo implementationInfo in GetImplementationsArray(item))
			{
				yield return implementationInfo;
			}
		}

		public static bool HasImplementations(this DBItem item)
		{
			return GetImplementationsArray(item).Length > 0;
		}

		private static ImplementationInfo[] GetSupportedImplementationsArray(DBItem item)
		{
			ImplementationInfo[] supported;

            if (!_supported.TryGetValue(item, out supported))
            {
                // Computed once per item from the cached implementations and then stored.
                ImplementationInfo[] impl = GetImplementationsArray(item);
				
				supported = impl.Where(IAppPlatformableUtils.Supported).ToArray();
				
				_supported.Add(item, supported);
            }

			return supported;
		}

		public static IEnumerable<ImplementationInfo> GetSupportedImplementations(this DBItem item)
		{
			foreach (ImplementationInfo implementationInfo in GetSupportedImplementationsArray(item))
			{
				yield return implementationInfo;
			}
		}

		public static ImplementationInfo GetSupportedImplementation(this DBItem item)
		{
			ImplementationInfo[] supported = GetSupportedImplementationsArray(item);
			return supported.Length > 0 ? supported[0] : null;
		}

		public static bool HasSupportedImplementation(this DBItem item)
		{
			return GetSupportedImplementationsArray(item).Length > 0;
		}

		public static bool Implemented(this DBItem item)
		{
			// An item with no implementations counts as implemented. One with, say, two
			// implementations, neither of them supported, does not.
			return !HasImplementations(item) || HasSupportedImplementation(item);
		}

		public static DBItem GetSupportedImplementationOrSelf(this DBItem item)
		{
			ImplementationInfo[] supported = GetSupportedImplementationsArray(item);
			// Falls back to the item itself when nothing is supported; ImplementationInfo is a
			// DBItem, so both branches share a type.
			return supported.Length > 0 ? supported[0] : item;
		}
	}
}
