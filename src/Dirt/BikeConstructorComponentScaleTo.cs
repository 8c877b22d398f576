/*
 * Adds or reuses a ScaleTo on this object that stretches it toward the target along direction,
 * relative to the bike root.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikeConstructorComponentScaleTo : BikeConstructorComponentSimple {
        public Vector3 direction = Vector3.forward;

        protected override void Init(Transform root, Transform target) {
            var scaleTo = gameObject.GetComponent<ScaleTo>(true);
            scaleTo.point = target;
            scaleTo.direction = direction;
            scaleTo.relativeTo = root;

            // The starting length along direction, so localScale (1,1,2) with the forward
            // direction gives a baseScale of 2.
            scaleTo.baseScale = Vector3.Scale(transform.localScale, direction).magnitude;

            scaleTo.ForceUpdate();
        }
    }
}
