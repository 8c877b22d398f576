/*
 * Helpers over arrays, lists, sets and dictionaries: cached empty arrays, projections into arrays,
 * stable key sorts, null-safe selections, random picks, dictionary get/set with a default, and a
 * deep copy between JSON dictionaries. Most are extension methods, so they read as calls on the
 * collection; a few that share a name with LinqReplacement are plain static helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vellatix.Json;

namespace Vellatix
{
	public static class ArrayUtils
	{
		#region Creation

		private static class Empty<T>
		{
			public static readonly T[] array = new T[0];
		}

		/// <summary>
		/// One shared zero-length array per type.
		/// </summary>
		public static T[] EmptyArray<T>()
		{
			return Empty<T>.array;
		}

		/// <summary>
		/// The numbers 0 .. count - 1.
		/// </summary>
		public static int[] Range(int count)
		{
			var result = new int[count];
			for (int i = 0; i < count; i++)
			{
				result[i] = i;
			}
			return result;
		}

		public static T[] CreateCopy<T>(T[] source)
		{
			if (source == null)
			{
				return null;
			}
			var result = new T[source.Length];
			Array.Copy(source, result, source.Length);
			return result;
		}

		public static ReadOnlyCollection<T> AsReadOnly<T>(this T[] array)
		{
			return Array.AsReadOnly(array);
		}

		public static IEnumerable<T> OrEmpty<T>(this IEnumerable<T> source)
		{
			return source ?? EmptyArray<T>();
		}

		public static LinkedList<T> ToLinkedList<T>(this IEnumerable<T> source)
		{
			return new LinkedList<T>(source);
		}

		#endregion

		#region Access

		/// <summary>
		/// True for a non-null collection with at least one element.
		/// </summary>
		public static bool Any<T>(ICollection<T> collection)
		{
			return collection != null && collection.Count > 0;
		}

		public static T ElementAtOrDefault<T>(IList<T> list, int index)
		{
			return list != null && index >= 0 && index < list.Count ? list[index] : default(T);
		}

		/// <summary>
		/// Index of the first element matching the predicate, or -1.
		/// </summary>
		public static int FirstIndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			int index = 0;
			foreach (var item in source)
			{
				if (predicate(item))
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		/// <summary>
		/// A random element (UnityEngine.Random), or default(T) for an empty list.
		/// </summary>
		public static T RandomItem<T>(this IList<T> list)
		{
			if (list == null || list.Count == 0)
			{
				return default(T);
			}
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		/// <summary>
		/// The elements in a shuffled order.
		/// </summary>
		public static Queue<T> ToRandomQueue<T>(this IEnumerable<T> source)
		{
			var items = new List<T>(source);
			for (int i = items.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = items[i];
				items[i] = items[j];
				items[j] = tmp;
			}
			return new Queue<T>(items);
		}

		#endregion

		#region Selection

		public static TResult[] SelectArray<TResult, T>(this IEnumerable<T> source, Func<T, TResult> selector)
		{
			var list = source as ICollection<T>;
			var result = new List<TResult>(list != null ? list.Count : 4);
			foreach (var item in source)
			{
				result.Add(selector(item));
			}
			return result.ToArray();
		}

		public static IEnumerable<T> SelectOfType<T>(this IEnumerable source)
		{
			foreach (var item in source)
			{
				if (item is T)
				{
					yield return (T) item;
				}
			}
		}

		/// <summary>
		/// The elements that are neither null nor destroyed.
		/// </summary>
		public static IEnumerable<T> SelectNotNull<T>(this IEnumerable<T> source)
		{
			foreach (var item in source)
			{
				if (!item.IsNull())
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// The selector's results for the non-null elements, leaving out null results.
		/// </summary>
		public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
		{
			foreach (var item in source)
			{
				if (item.IsNull())
				{
					continue;
				}
				var result = selector(item);
				if (!result.IsNull())
				{
					yield return result;
				}
			}
		}

		/// <summary>
		/// All elements except the given one.
		/// </summary>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item)
		{
			var comparer = EqualityComparer<T>.Default;
			foreach (var element in source)
			{
				if (!comparer.Equals(element, item))
				{
					yield return element;
				}
			}
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var item in source)
			{
				action(item);
			}
		}

		#endregion

		#region Min / Max

		/// <summary>
		/// The element with the smallest key, or default(T) for an empty sequence (App.Start checks the
		/// platform that App.FindCurrentPlatform finds for null).
		/// </summary>
		public static T MinElement<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			return MinElementOrDefault(source, keySelector);
		}

		public static T MaxElement<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			T result;
			if (!FindElement(source, keySelector, 1, out result))
			{
				throw new LinqReplacement.EmptyListException();
			}
			return result;
		}

		public static T MinElementOrDefault<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			T result;
			FindElement(source, keySelector, -1, out result);
			return result;
		}

		public static T MaxElementOrDefault<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			T result;
			FindElement(source, keySelector, 1, out result);
			return result;
		}

		/// <summary>
		/// sign -1 finds the smallest key, 1 the largest; on equal keys the first element wins.
		/// </summary>
		private static bool FindElement<T, TKey>(IEnumerable<T> source, Func<T, TKey> keySelector, int sign, out T result)
		{
			var comparer = Comparer<TKey>.Default;
			bool found = false;
			TKey bestKey = default(TKey);
			result = default(T);
			foreach (var item in source)
			{
				var key = keySelector(item);
				if (!found || comparer.Compare(key, bestKey) * sign > 0)
				{
					found = true;
					bestKey = key;
					result = item;
				}
			}
			return found;
		}

		#endregion

		#region Sort

		/// <summary>
		/// Sorts in place by the key; elements with equal keys keep their order.
		/// </summary>
		public static void Sort<T, TKey>(this IList<T> list, Func<T, TKey> keySelector)
		{
			var sorted = list.ToArraySorted(keySelector);
			for (int i = 0; i < sorted.Length; i++)
			{
				list[i] = sorted[i];
			}
		}

		/// <summary>
		/// A new array ordered by the key; elements with equal keys keep their order.
		/// </summary>
		public static T[] ToArraySorted<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			var items = new List<T>(source).ToArray();
			var keys = new TKey[items.Length];
			var indexes = new int[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				keys[i] = keySelector(items[i]);
				indexes[i] = i;
			}
			var comparer = Comparer<TKey>.Default;
			Array.Sort(indexes, (a, b) =>
			{
				int result = comparer.Compare(keys[a], keys[b]);
				return result != 0 ? result : a.CompareTo(b);
			});
			var sorted = new T[items.Length];
			for (int i = 0; i < indexes.Length; i++)
			{
				sorted[i] = items[indexes[i]];
			}
			return sorted;
		}

		#endregion

		#region Collections

		/// <summary>
		/// Replaces the contents with the given items. The items are read before the collection is
		/// cleared, so they may come from the collection itself.
		/// </summary>
		public static void SetItems<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			var newItems = new List<T>(items);
			collection.Clear();
			foreach (var item in newItems)
			{
				collection.Add(item);
			}
		}

		#endregion

		#region Dictionary

		/// <summary>
		/// The value under the key, or defaultValue when the key is missing.
		/// </summary>
		public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
		{
			TValue value;
			return key != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			dictionary[key] = value;
		}

		/// <summary>
		/// Groups the elements by key into arrays, in their original order.
		/// </summary>
		public static Dictionary<TKey, T[]> ToGroupDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			var groups = new Dictionary<TKey, List<T>>();
			foreach (var item in source)
			{
				var key = keySelector(item);
				List<T> group;
				if (!groups.TryGetValue(key, out group))
				{
					group = new List<T>();
					groups.Add(key, group);
				}
				group.Add(item);
			}
			var result = new Dictionary<TKey, T[]>(groups.Count);
			foreach (var pair in groups)
			{
				result.Add(pair.Key, pair.Value.ToArray());
			}
			return result;
		}

		/// <summary>
		/// Maps each key to the first element that has it; later duplicates are left out.
		/// </summary>
		public static Dictionary<TKey, T> ToUniqueDictionary<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
		{
			var result = new Dictionary<TKey, T>();
			foreach (var item in source)
			{
				var key = keySelector(item);
				if (!result.ContainsKey(key))
				{
					result.Add(key, item);
				}
			}
			return result;
		}

		/// <summary>
		/// Makes the JSON dictionary a deep copy of source: its entries are replaced, and nested
		/// dictionaries and lists are copied rather than shared.
		/// </summary>
		public static void CopyFrom<TJsonObject>(this TJsonObject jsonObject, IDictionary<string, object> source)
			where TJsonObject : IDictionary<string, object>, new()
		{
			if (ReferenceEquals(jsonObject, source))
			{
				return;
			}
			jsonObject.Clear();
			jsonObject.MergeFrom(source);
		}

		#endregion
	}
}
