/*
 * Marks a method that lists the members of a type relevant to a field, and locates and invokes
 * such methods by reflection. GetFilterMethod finds the filter in the field's declaring type,
 * GetFilter wraps it as a delegate or falls back to one returning an empty array, and GetMembers
 * applies it either to one type or, for a field alone, to all app types, caching that combined
 * result per field.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellatix
{
	// Filter method should return MemberInfo[] and accept Type.
	// Filter method may be static or non static
	
	[AttributeUsage(AttributeTargets.Method)]
	public class TypeMemberFilterAttribute : Attribute
	{
		/// <summary>
		/// Holds members gathered across all app types for each field; entries are never removed.
		/// </summary>
		private static readonly Dictionary<FieldInfo, MemberInfo[]> _cache =
			new Dictionary<FieldInfo, MemberInfo[]>();

		public readonly string fieldName;

		public TypeMemberFilterAttribute(): this(null)
		{
		}

		public TypeMemberFilterAttribute(string field)
		{
			this.fieldName = field;
		}

		public bool Available(FieldInfo fieldInfo)
		{
			// An attribute with no field name applies to every field; otherwise the name must
			// match exactly.
			return string.IsNullOrEmpty(fieldName) || fieldInfo.Name == fieldName;
		}

		public static bool Available(MethodInfo methodInfo, FieldInfo fieldInfo)
		{
			TypeMemberFilterAttribute attribute = ReflectionUtils.GetAttribute<TypeMemberFilterAttribute>(methodInfo);
			return attribute != null && attribute.Available(fieldInfo);
		}

		public static MethodInfo GetFilterMethod(FieldInfo fieldInfo)
		{
			Type type = fieldInfo.DeclaringType;
			// GetMethods returns only public methods, and when several match, the first in
			// reflection order wins.
			MethodInfo method = LinqReplacement.FirstOrDefault<MethodInfo>(type.GetMethods(), m => Available(m, fieldInfo));
			return method;
		}

		public static Func<Type, MemberInfo[]> GetFilter(object target, FieldInfo fieldInfo)
		{
			var none = new Func<Type, MemberInfo[]>( t => ArrayUtils.EmptyArray<MemberInfo>() );
			var filter = none;

			MethodInfo method = GetFilterMethod(fieldInfo);

			if (method != null)
			{
				// Static filters are bound without a target; instance filters are bound to target.
				object obj = method.IsStatic? null : target;
				filter = ReflectionUtils.CreateDelegate<Func<Type, MemberInfo[]>>(method, obj, true);
			}

			return filter;
		}

		public static MemberInfo[] GetMembers(object target, FieldInfo fieldInfo, Type type)
		{
			Func<Type, MemberInfo[]> filter = GetFilter(target, fieldInfo);
			return filter(type);
		}

		public static ICollection<MemberInfo> GetMembers(FieldInfo fieldInfo)
		{
			MemberInfo[] value;
			if (!_cache.TryGetValue(fieldInfo, out value))
			{
				// No target object is passed here, and the result is cached per field, so later
				// calls for the same field reuse it without calling the filter again.
				Func<Type, MemberInfo[]> filter = GetFilter(null, fieldInfo);
				value = LinqReplacement.ToArray<MemberInfo>(
					LinqReplacement.SelectMany<Type, MemberInfo>(ReflectionUtils.GetAppTypes(), t => filter(t)));
				_cache.Add(fieldInfo, value);
			}
			return value;
		}
	}
}
