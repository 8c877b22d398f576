/*
 * Serializable event delegate that names an event on a type rather than an instance: the target is
 * always null and targetCanBeNull says so. The type is found again with Type.GetType from the name
 * SerializeTypeName stored, which yields null if that name no longer resolves.
 */
using System;
using UnityEngine;

namespace Vellatix {

    [Serializable]
    public class StaticEventDelegate : EventDelegateBase {
        [SerializeField] [SerializedType] private string _typeFullName;
        [SerializeField] private string _eventName;

        public StaticEventDelegate() {
        }

        public override bool targetCanBeNull {
            get { return true; }
        }

        public override object GetTarget() {
            return null;
        }

        public override string GetMemberName() {
            return _eventName;
        }

        public override Type GetTargetType() {
            return Type.GetType(_typeFullName);
        }

        public static StaticEventDelegate Create(Type targetType, string eventName) {
            StaticEventDelegate del = new StaticEventDelegate();
            del._typeFullName = targetType.SerializeTypeName();
            del._eventName = eventName;
            return del;
        }

    }

}
