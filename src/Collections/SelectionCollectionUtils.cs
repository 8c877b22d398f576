/*
 * Builds a SelectionCollection from a list and a selector.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Collections
{
	public static class SelectionCollectionUtils
	{
		public static SelectionCollection<TResult> ToSelectionCollection<T, TResult>(this IList<T> source, Func<T, TResult> selector)
		{
			// The selector runs once per element, in index order; the collection wraps this array
			// alone, so later changes to source never show in it.
			var items = new TResult[source.Count];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = selector(source[i]);
			}
			return new SelectionCollection<TResult>(items);
		}
	}
}
