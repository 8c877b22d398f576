/*
 * Class attribute that records one data type, given when it is constructed.
 */
using System;

namespace Vellatix
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GUIListItemTypeAttribute : Attribute
    {
        public readonly Type itemType;

        public GUIListItemTypeAttribute(Type itemType)
        {
            this.itemType = itemType;
        }
    }
}
