/*
 * Field attribute that describes which types a type-name field may offer: base types to filter by,
 * plus flags for invisible and static types.
 */
using System;
using UnityEngine;

namespace Vellatix
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializedTypeAttribute : PropertyAttribute
    {
        public bool includeInvisiable { get; set; }
        public bool excludeStatic { get; set; }

        public Type[] baseTypes { get; set; }
        
        /// <summary>
        /// With no base type given, the filter is an empty array rather than null.
        /// </summary>
        public SerializedTypeAttribute()
        {
            baseTypes = new Type[0];
        }
        
        public SerializedTypeAttribute(Type baseType)
        {
            baseTypes = new[] {baseType};
        }
    }
}
