/*
 * Remembers the results of queries so each one is computed once until Clear. A result is stored
 * under the query function together with its key, so different functions called with the same key
 * keep separate results.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellatix
{
	public class CachedQueries
	{
		private readonly Dictionary<(MethodInfo, object, object), object> _results = new Dictionary<(MethodInfo, object, object), object>();

		public TResult Query<TResult>(Func<TResult> query)
		{
			return GetOrCreate((query.Method, null, null), () => query());
		}

		public TResult Query<TKey, TResult>(TKey key, Func<TKey, TResult> query)
		{
			return GetOrCreate((query.Method, key, null), () => query(key));
		}

		/// <summary>
		/// The items whose selected value equals filter, remembered per items, filter and selector.
		/// </summary>
		public T[] FilterItems<T, TFilter>(IEnumerable<T> items, TFilter filter, Func<T, TFilter> selector)
		{
			return GetOrCreate((selector.Method, filter, items), () =>
			{
				var comparer = EqualityComparer<TFilter>.Default;
				var result = new List<T>();
				foreach (var item in items)
				{
					if (comparer.Equals(selector(item), filter))
					{
						result.Add(item);
					}
				}
				return result.ToArray();
			});
		}

		public void Clear()
		{
			_results.Clear();
		}

		private TResult GetOrCreate<TResult>((MethodInfo, object, object) key, Func<TResult> create)
		{
			object result;
			if (!_results.TryGetValue(key, out result))
			{
				result = create();
				_results[key] = result;
			}
			return (TResult) result;
		}
	}
}
