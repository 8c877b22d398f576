/*
 * Marker attribute deriving from FieldValidationAttribute, adding no members.
 */
using UnityEngine;

namespace Vellatix
{
    public class DBFieldAttribute : FieldValidationAttribute
    {
		public DBFieldAttribute()
		{
		}
    }
}
