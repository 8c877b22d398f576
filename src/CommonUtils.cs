/*
 * Small helpers used everywhere: raising an event that may have no listeners, swapping two
 * variables, combining hash codes, and calling into an object that may be null.
 */
using System;

namespace Vellatix
{
	public static class CommonUtils
	{
		#region SafeInvoke

		/// <summary>
		/// Calls the delegate when it has listeners; a null delegate does nothing.
		/// </summary>
		public static void SafeInvoke(this Action action)
		{
			if (action != null)
			{
				action();
			}
		}

		public static void SafeInvoke<T>(this Action<T> action, T arg)
		{
			if (action != null)
			{
				action(arg);
			}
		}

		public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			if (action != null)
			{
				action(arg1, arg2);
			}
		}

		#endregion

		#region Swap

		public static void Swap<T>(ref T a, ref T b)
		{
			T tmp = a;
			a = b;
			b = tmp;
		}

		#endregion

		#region MergeHashcode

		/// <summary>
		/// Combines a hash code with the hash code of a value (0 for null); the order of merging
		/// changes the result.
		/// </summary>
		public static int MergeHashcode(this int hashcode, object value)
		{
			unchecked
			{
				return hashcode * 31 + (value == null ? 0 : value.GetHashCode());
			}
		}

		#endregion

		#region Null-safe access

		/// <summary>
		/// Runs the action on the object unless it is null (or a destroyed UnityEngine.Object).
		/// </summary>
		public static void SafeCall<T>(this T obj, Action<T> action)
		{
			if (!obj.IsNull())
			{
				action(obj);
			}
		}

		/// <summary>
		/// Returns the selector's result for the object, or default(TResult) when it is null.
		/// </summary>
		public static TResult SafeGet<T, TResult>(this T obj, Func<T, TResult> selector)
		{
			return obj.IsNull() ? default(TResult) : selector(obj);
		}

		#endregion
	}
}
