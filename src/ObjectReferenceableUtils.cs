/*
 * Typed access to the object that an IObjectReferenceable points at, also through a reference
 * asset stored under a key of a DB item.
 */
using UnityEngine;

namespace Vellatix
{
	public static class ObjectReferenceableUtils
	{
		/// <summary>
		/// The referenced object as T, or null when there is no reference or it is not a T.
		/// </summary>
		public static T GetTarget<T>(this IObjectReferenceable reference) where T : Object
		{
			return reference == null ? null : reference.target as T;
		}

		/// <summary>
		/// Loads the reference asset under the item's key and returns its target as T (null when
		/// the asset is missing or is not a reference).
		/// </summary>
		public static T LoadFromReference<T>(this DBItem item, string key) where T : Object
		{
			return (item.Load<Object>(key) as IObjectReferenceable).GetTarget<T>();
		}
	}
}
