/*
 * A read-only list holding the projection of another list's elements, taken when it is created.
 * Besides the usual list access it wraps any index into its range.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Collections
{
	public class SelectionCollection<T> : ReadOnlyCollection<T>
	{
		public SelectionCollection(IList<T> items) : base(items)
		{
		}

		/// <summary>
		/// Wraps the index into 0 .. Count - 1 (-1 becomes the last index); -1 for an empty list.
		/// </summary>
		public int NormalizeIndex(int index)
		{
			int count = Count;
			if (count <= 0)
			{
				return -1;
			}
			return (index % count + count) % count;
		}
	}
}
