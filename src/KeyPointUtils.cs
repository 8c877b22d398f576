/*
 * Extension shortcuts that look up registered KeyPoints by an object's name or a string with a key
 * appended, or by a DBItem.
 */
using UnityEngine;

namespace Vellatix
{
	public static class KeyPointUtils
	{
		public static KeyPoint FindPoint(this Object obj, string key)
		{
			return obj.name.FindPoint(key);
		}

		public static KeyPoint FindPoint(this string name, string key)
		{
			return KeyPoint.Find(name + key);
		}

		public static KeyPointDBItem FindPoint(this DBItem item)
		{
			return KeyPointDBItem.Find(item);
		}
	}
}
