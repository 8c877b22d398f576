/*
 * Serializable property delegate for a property reached through a type with no instance: GetTarget
 * returns null and targetCanBeNull is true. Create stores the type as the string SerializeTypeName
 * produces, and GetTargetType resolves it with Type.GetType, which gives null when the name cannot
 * be resolved.
 */
using System;
using UnityEngine;

namespace Vellatix {

    [Serializable]
    public class StaticPropertyDelegate : PropertyDelegateBase {
        [SerializeField] [SerializedType] private string _typeFullName;
        [SerializeField] private string _propertyName;

        public StaticPropertyDelegate() {
        }

        public override bool targetCanBeNull {
            get { return true; }
        }

        public override object GetTarget() {
            return null;
        }

        public override string GetMemberName() {
            return _propertyName;
        }

        public override Type GetTargetType() {
            return Type.GetType(_typeFullName);
        }

        public static StaticPropertyDelegate Create(Type type, string property) {
            StaticPropertyDelegate del = new StaticPropertyDelegate();
            del._typeFullName = type.SerializeTypeName();
            del._propertyName = property;
            return del;
        }
    }

}
