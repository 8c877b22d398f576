/*
 * Points this object's PointVisualSync at the target and enables it; the component must already be
 * on this object.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikeConstructorComponentVisualSync : BikeConstructorComponentSimple {
        protected override void Init(Transform root, Transform target) {
            var pointVisualSync = GetComponent<PointVisualSync>();
            pointVisualSync.target = target;
            pointVisualSync.enabled = true;
        }
    }
}
