/*
 * Serializable property delegate that names a property on a target object. Create stores the
 * target twice: as the runtime target, which GetTarget prefers, and as a Unity object when it is
 * one, which is the only copy kept by serialization.
 */
using System;
using UnityEngine;

namespace Vellatix {

    [Serializable]
    public class PropertyDelegate : PropertyDelegateBase {
        [SerializeField] private UnityEngine.Object _target;
        [SerializeField] private string _propertyName;

        [NonSerialized] private object _runtimeTarget;

        public PropertyDelegate() {
        }

        public override object GetTarget() {
            return _runtimeTarget ?? _target;
        }

        public override string GetMemberName() {
            return _propertyName;
        }

        public static PropertyDelegate Create(object target, string property) {
            PropertyDelegate del = new PropertyDelegate();
            del._runtimeTarget = target;
            del._target = target as UnityEngine.Object;
            del._propertyName = property;
            return del;
        }
    }

}
