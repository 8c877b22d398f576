/*
 * The rest of JsonValuesUtils: converters used by the getters and setters in the other part.
 */
using System.Collections;

using UnityEngine;

namespace Vellatix.Json
{
	public static partial class JsonValuesUtils
	{
		/// <summary>
		/// Reads a list of two or three numbers as x, y and z (z is 0 when missing); this is the
		/// form ConvertFromVector3 writes.
		/// </summary>
		public static bool ConvertToVector3(object jsonValue, out Vector3 value)
		{
			value = default;
			if(!jsonValue.TryCastFrom(out IList list) || list.Count < 2 || list.Count > 3)
				return false;

			for(int i = 0; i < list.Count; i++)
			{
				if(!ConvertToSingle(list[i], out var component))
				{
					value = default;
					return false;
				}
				value[i] = component;
			}
			return true;
		}
	}
}
