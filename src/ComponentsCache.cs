/*
 * A list of components gathered from one or more object trees.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	public class ComponentsCache<T> : List<T> where T : Component
	{
		/// <summary>
		/// Adds the T components of the object and its children to the list.
		/// </summary>
		public void GetMoreComponentsInChildren(Component root, bool includeInactive)
		{
			AddRange(root.GetComponentsInChildren<T>(includeInactive));
		}
	}
}
