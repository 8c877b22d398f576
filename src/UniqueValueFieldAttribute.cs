/*
 * Validation attribute for fields only, applied at most once per field and adding no members.
 */
using System;
using UnityEngine;

namespace Vellatix
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class UniqueValueFieldAttribute : FieldValidationAttribute
	{
		public UniqueValueFieldAttribute()
		{
		}
	}
}
