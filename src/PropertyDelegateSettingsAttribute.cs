/*
 * Attribute that records a source type and a property type for a property delegate, putting object
 * in place of either one left null, so the parameterless form records object for both.
 */
using System;

namespace Vellatix {

    public class PropertyDelegateSettingsAttribute : Attribute {
        public readonly Type sourceType;
        public readonly Type propertyType;

        public PropertyDelegateSettingsAttribute(Type sourceType, Type propertyType) {
            this.sourceType = sourceType ?? typeof(object);
            this.propertyType = propertyType ?? typeof(object);
        }

        public PropertyDelegateSettingsAttribute(Type propertyType) : this(null, propertyType) {
        }

        public PropertyDelegateSettingsAttribute() : this(null, null) {
        }
    }

}
