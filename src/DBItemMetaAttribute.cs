/*
 * Two marker attributes, one for classes and one for fields; the field marker can carry an
 * optional custom name.
 */
using System;

namespace Vellatix
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class DBItemMetaClassAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class DBItemMetaFieldAttribute : Attribute
	{
		public readonly string customName;

		public DBItemMetaFieldAttribute(string customName)
		{
			this.customName = customName;
		}

		/// <summary>
		/// The parameterless form passes null, so customName stays unset.
		/// </summary>
		public DBItemMetaFieldAttribute()
			: this(null)
		{
		}
	}
}
