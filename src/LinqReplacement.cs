#pragma warning disable 0168
using System;
using System.Collections.Generic;

/**
* This should replace linq with while anoying mixups.
* Advantages are better performance on ios and android and easier understanding of how it works.
* Disadvantages you need to write a bit more.
*/
namespace Vellatix
{
    public static class LinqReplacement
    {
        public class EmptyListException : InvalidOperationException
        {
            public EmptyListException() : base("The source sequence is empty") { }
        }

        /**
	    * Sum up all number in a list using the values of the selector. The work per element may be slow.
	    */
        public static float Sum<T>(this IEnumerable<T> list, Func<T, float> selector)
        {
            var sum = 0f;
            foreach (var a in list)
            {
                sum += selector(a);
            }
            return sum;
        }

        /**
	    * Sum up all number given the in the list.
	    */
        public static float Sum(this IEnumerable<float> list)
        {
            var sum = 0f;
            foreach (var a in list)
            {
                sum += a;
            }
            return sum;
        }

        /**
	    * Sum up all number in a list using the values of the selector. The work per element may be slow.
	    */
        public static int Sum<T>(this IEnumerable<T> list, Func<T, int> selector)
        {
            var sum = 0;

            foreach (var d in list)
            {
                sum += selector(d);
            }

            return sum;
        }

        /**
	    * Sum up all number given the in the list.
	    */
        public static int Sum(this IEnumerable<int> list)
        {
            var sum = 0;
            foreach (var d in list)
            {
                sum += d;
            }

            return sum;
        }

        /**
	    * Calculate the average of all numbers in the list. Throws if the list is empty.
	    */
        public static float Average(this IEnumerable<float> list)
        {
            double sum = 0d;
            int count = 0;
            foreach (var a in list)
            {
                sum += a;
                count++;
            }
            if (count > 0)
            {
                return (float)(sum / count);
            }
            throw new EmptyListException();
        }

        /**
	    * Calculate the average value given by the selector. This might be slow depending on the amounts of elements.
	    */
        public static float Average<T>(this IEnumerable<T> list, Func<T, float> selector)
        {
            return Select(list, selector).Average();
        }

        /**
	    * Returns the minimum value given by the selector. This might be slow depending on the amounts of elements.
	    */
        public static float Min<T>(this IEnumerable<T> list, Func<T, float> selector)
        {
            bool hasValue = false;
            float min = 0;
            foreach (var a in list)
            {
                var n = selector(a);
                if (!hasValue)
                {
                    hasValue = true;
                    min = n;
                }
                else
                {
                    if (n < min)
                    {
                        min = n;
                    }
                }
            }

            if (!hasValue)
            {
                throw new EmptyListException();
            }
            return min;
        }

        /**
	    * Returns the minimum value given by the selector. This might be slow depending on the amounts of elements.
	    */
        public static int Min<T>(this IEnumerable<T> list, Func<T, int> selector)
        {
            bool hasValue = false;
            int min = 0;
            foreach (var a in list)
            {
                var n = selector(a);
                if (!hasValue)
                {
                    hasValue = true;
                    min = n;
                }
                else
                {
                    if (n < min)
                    {
                        min = n;
                    }
                }
            }

            if (!hasValue)
            {
                throw new EmptyListException();
            }
            return min;
        }

        /**
	    * Returns the maximum value in the enumerable. This might be slow depending on the amounts of elements.
	    */
        public static float Max(this IEnumerable<float> list)
        {
            bool hasValue = false;
            float max = 0;
            foreach (var a in list)
            {
                if (!hasValue)
                {
                    hasValue = true;
                    max = a;
                }
                else
                {
                    if (a > max)
                    {
                        max = a;
                    }
                }
            }

            if (!hasValue)
            {
                throw new EmptyListException();
            }
            return max;
        }

        /**
	    * Returns the maximum value given by the selector. This might be slow depending on the amounts of elements.
	    */
        public static float Max<T>(this IEnumerable<T> list, Func<T, float> selector)
        {
            bool hasValue = false;
            float max = 0;
            foreach (var a in list)
            {
                var n = selector(a);
                if (!hasValue)
                {
                    hasValue = true;
                    max = n;
                }
                else
                {
                    if (n > max)
                    {
                        max = n;
                    }
                }
            }

            if (!hasValue)
            {
                throw new EmptyListException();
            }

            return max;
        }

        /**
	    * Returns the maximum value given by the selector. This might be slow depending on the amounts of elements.
	    */
        public static int Max<T>(this IEnumerable<T> list, Func<T, int> selector)
        {
            bool hasValue = false;
            int max = 0;
            foreach (var a in list)
            {
                var n = selector(a);
                if (!hasValue)
                {
                    hasValue = true;
                    max = n;
                }
                else
                {
                    if (n > max)
                    {
                        max = n;
                    }
                }
            }

            if (!hasValue)
            {
                throw new EmptyListException();
            }

            return max;
        }

        /**
	    * Returns the maximum value in the enumerable. This might be slow depending on the amounts of elements.
	    */
        public static int Max(this IEnumerable<int> list)
        {
            bool hasValue = false;
            int max = 0;
            foreach (var a in list)
            {
                if (!hasValue)
                {
                    hasValue = true;
                    max = a;
                }
                else
                {
                    if (a > max)
                    {
                        max = a;
                    }
                }
            }

            if (!hasValue)
            {
                throw new EmptyListException();
            }

            return max;
        }

        /**
        * Returns the first element in the collections.
        * Throws an EmptyListException if the enumerable is empty or wasn't set.
        * Use FirstOrDefault if you want to check for null or make sure to properly provide a list.
        */
        public static T First<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable != null)
            {
                foreach (var i in enumerable)
                {
                    return i;
                }
            }
            throw new EmptyListException();
        }

        /**
        * Returns the first element in the collections that matches the predicate.
        * Throws an EmptyListException if the enumerable is empty or wasn't set.
        * If just good behavior isn't enough to ensure no errors it should be a property
        * by only having no null values in the list and adding them conditional one enumeration at a time.
        */
        public static T First<T>(this IEnumerable<T> enumerable, Func<T, bool> selector)
        {
            if (enumerable != null)
            {
                foreach (var d in enumerable)
                {
                    if (selector(d))
                    {
                        return d;
                    }
                }
            }
            throw new EmptyListException();
        }

        /**
        * Returns the first element in the collections or null if the list is empty.
        * This method is not allowed on value types like int to obtain the 0 as the default and never null.
        */
        public static T FirstOrDefault<T>(this IEnumerable<T> list)
        {
            T e = default(T);
            foreach (var element in list)
            {
                e = element;
                break;
            }
            return e;
        }

        /**
	    * Returns the first element in the collections or null if such an element doesn't exist.
	    * This method is not allowed on value types like int to obtain the 0 as the default and never null.
	    */
        public static T FirstOrDefault<T>(this IEnumerable<T> list, Func<T, bool> selector)
        {
            foreach (var element in list)
            {
                if (selector(element))
                {
                    return element;
                }
            }
            return default(T);
        }

        /**
        * Returns the amounts of elements in the enumerable.
        */
        public static int Count<T>(this IEnumerable<T> list)
        {
            int c = 0;
            foreach (var e in list)
            {
                c++;
            }
            return c;
        }

        /**
        * Returns the amounts of elements in the ienumerable that matches the condition.
        */
        public static int Count<T>(this IEnumerable<T> list, Func<T, bool> selector)
        {
            int c = 0;
            foreach (var element in list)
            {
                if (selector(element))
                {
                    c++;
                }
            }
            return c;
        }

        /**
        * Returns the last element in the collections. Throws an EmptyListException if the list is empty.
        */
        public static T Last<T>(this IEnumerable<T> list)
        {
            int c = 0;
            T v = default(T);
            foreach (var e in list)
            {
                c++;
                v = e;
            }
            if (c <= 0)
            {
                throw new EmptyListException();
            }
            return v;
        }

        /**
	    * Returns the element in the enumerable that is the last element that matches the condition. 
	    */
        public static T Last<T>(this IEnumerable<T> list, Func<T, bool> predicate)
        {
            bool c = false;
            T v = default(T);
            foreach (var e in list)
            {
                if (predicate(e) == true)
                {
                    c = true;
                    v = e;
                }
            }
            if (!c)
            {
                throw new EmptyListException();
            }

            return v;
        }

        /**
        * Returns the last element in the collections or null if the list is empty.
        * This method is not allowed on value types like int to obtain the 0 as the default and never null.
        */
        public static T LastOrDefault<T>(this IEnumerable<T> list)
        {
            T v = default(T);
            foreach (var e in list)
            {
                v = e;
            }
            return v;
        }

        /**
	    * Returns the last matching element or null if no such element exits.
	    * This method is not allowed on value types like int to obtain the 0 as the default and never null.
	    */
        public static T LastOrDefault<T>(this IEnumerable<T> list, Func<T, bool> selector)
        {
            T v = default(T);
            foreach (var e in list)
            {
                if (selector(e))
                {
                    v = e;
                }
            }
            return v;
        }

        /**
        * Returns all values that matches the condition.
        * This list is lazy calculated during enumeration.
        */
        public static IEnumerable<T> Where<T>(this IEnumerable<T> list, Func<T, bool> selector)
        {
            foreach (var e in list)
            {
                if (selector(e))
                {
                    yield return e;
                }
            }
        }

        /**
        * Returns true if the enumerable has any elements.
        */
        public static bool Any<T>(this IEnumerable<T> list)
        {
            foreach (var a in list)
            {
                return true;
            }
            return false;
        }

        /**
        * Returns true if the list has any elements matching the condition.
        */
        public static bool Any<T>(this IEnumerable<T> list, Func<T, bool> selector)
        {
            foreach (var e in list)
            {
                if (selector(e))
                {
                    return true;
                }
            }
            return false;
        }

        /**
	    * Returns true if all elements match the condition.
	    */
        public static bool All<T>(this IEnumerable<T> list, Func<T, bool> selector)
        {
            foreach (var e in list)
            {
                if (!selector(e))
                {
                    return false;
                }
            }
            return true;
        }

        /**
        * Selects the elements of the list and maps their result to a new type.
        * This method is executed partially. If you only take the first three elements
        * of a list of thousands only three select operations will be executed.
        * Do be aware that nesting multiple such partial executed linq calls can still result
        * in the whole thing beeing executed like first(...).select(...);
        */
        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> list, Func<T, TResult> selector)
        {
            foreach (var e in list)
            {
                yield return selector(e);
            }
        }

        /// <summary>
        /// Selects all elements of the list and maps them to a flat new list.
        /// </summary>
        public static IEnumerable<TResult> SelectMany<T, TResult>(this IEnumerable<T> list, Func<T, IEnumerable<TResult>> selector)
        {
            foreach (var e in list)
            {
                foreach (var childE in selector(e))
                {
                    yield return childE;
                }
            }
        }

        /**
	    * Returns all elements that are in the first enumerable but not in the second one so list1 - list2s.
	    */
        public static IEnumerable<T> Except<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            var secondList = second.ToLinkedList();
            foreach (T element1 in first)
            {
                bool contains = false;
                foreach (var element2 in secondList)
                {
                    if (comparer.Equals(element1, element2))
                    {
                        contains = true;
                        break;
                    }
                }
                if (!contains)
                {
                    yield return element1;
                }
            }
        }

        /**
	    * Checks if a given element exists in this enumerable.
	    */
        public static bool Contains<T>(this IEnumerable<T> list, T v)
        {
            foreach (var e in list)
            {
                if (Equals(e, v))
                {
                    return true;
                }
            }
            return false;
        }

        /**
	    * Checks if the two enumerables match in each and every detail. Be aware that this may
	    * evaluate the enumerables completely which could take some time.
	    */
        public static bool SequenceEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            using (var firstIterator = first.GetEnumerator())
            {
                using (var secondIterator = second.GetEnumerator())
                {
                    while (firstIterator.MoveNext())
                    {
                        if (!secondIterator.MoveNext())
                        {
                            return false;
                        }
                        if (!comparer.Equals(firstIterator.Current, secondIterator.Current))
                        {
                            return false;
                        }
                    }
                    return !secondIterator.MoveNext();
                }
            }
        }

        /**
        * Returns a new list with the elements currently in the enumerable.
        */
        public static List<T> ToList<T>(this IEnumerable<T> list)
        {
            return new List<T>(list);
        }

        /**
	    * Collects all elements in an array.
	    */
        public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source)
        {
            ICollection<TSource> collection = source as ICollection<TSource>;
            if (collection != null)
            {
                int count = collection.Count;
                if (count == 0)
                {
                    return new TSource[0];
                }
                TSource[] copy = new TSource[count];
                collection.CopyTo(copy, 0);
                return copy;
            }
            int length = 0;
            TSource[] array = new TSource[0];
            foreach (TSource item in source)
            {
                if (length == array.Length)
                {
                    if (length == 0)
                    {
                        array = new TSource[4];
                    }
                    else
                    {
                        Array.Resize<TSource>(ref array, length * 2);
                    }
                }
                array[length++] = item;
            }
            if (length != array.Length)
            {
                Array.Resize<TSource>(ref array, length);
            }
            return array;
        }

        /// <summary>
        /// Puts all elements into a dictionary. 
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionary<T, TKey, TValue>(this IEnumerable<T> list, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
        {
            Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
            foreach (var element in list)
            {
                dic.Add(keySelector(element), valueSelector(element));
            }
            return dic;
        }

        /// <summary>
        /// Puts all elements into a dictionary. 
        /// </summary>
        public static Dictionary<TKey, T> ToDictionary<T, TKey>(this IEnumerable<T> list, Func<T, TKey> keySelector)
        {
            Dictionary<TKey, T> dic = new Dictionary<TKey, T>();
            foreach (var element in list)
            {
                dic.Add(keySelector(element), element);
            }
            return dic;
        }

        /**
	    * Casts this enumerable to another stronger type. This is normally only used during extention method declarations.
	    * This method is not intelligent and may throw a casting exception if there is a type mismatch. It does not behave
	    * as something like this "public static DogList ToList(this AnimalList list) {" the code is really cast to ((dogtype)element).
	    */
        public static IEnumerable<TResult> Cast<TResult>(this System.Collections.IEnumerable list)
        {
            foreach (var e in list)
            {
                var element = (TResult)e;
                yield return element;
            }
        }

        /**
	    * Takes all elements of the current enumerable until no matches to
	    * the predicate appear.
	    */
        public static IEnumerable<T> TakeWhile<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
        {
            foreach (var i in enumerable)
            {
                if (!predicate(i))
                {
                    yield break;
                }
                yield return i;
            }
        }

        /**
        * Takes all elements from the first enumerable and the second one. This may contain duplicates.
        */
        public static IEnumerable<T> Union<T>(this IEnumerable<T> list, IEnumerable<T> second)
        {
            foreach (var e in list)
            {
                yield return e;
            }
            foreach (var e in second)
            {
                yield return e;
            }
        }

        /**
	    * Returns all distinct elements from the enumerable.
	    */
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> enumerable)
        {
            List<T> list = new List<T>();
            foreach (var e in enumerable)
            {
                if (!list.Contains(e))
                {
                    list.Add(e);
                    yield return e;
                }
            }
        }

        /**
	    * Aggregates all values of the enumerable into one single value.
	    */
        public static TResult Aggregate<T, TResult>(this IEnumerable<T> list, TResult start, Func<TResult, T, TResult> func)
        {
            foreach (var element in list)
            {
                start = func(start, element);
            }
            return start;
        }

        /**
        * Returns the element in the enumerable at the given index or throws otherwise.
        */
        public static T ElementAt<T>(this IEnumerable<T> enumerable, int index)
        {
            int c = 0;
            foreach (var e in enumerable)
            {
                if (c == index)
                {
                    return e;
                }
                c++;
            }
            throw new ArgumentException("no elemenet at " + index);
        }

        /**
	    * Returns the element in a enumerable at the given index or null otherwise. Be aware
	    * that this method is not allowed on value types like int.
	    */
        public static T ElementAtOrDefault<T>(this IEnumerable<T> enumerable, int index)
        {
            int c = 0;
            foreach (var e in enumerable)
            {
                if (c == index)
                {
                    return e;
                }
                c++;
            }
            return default(T);
        }

    }
}
