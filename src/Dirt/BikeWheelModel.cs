/*
 * Sizes a wheel point's sphere collider and wheel collider, whichever are present, to radius and
 * moves the point to this component's world position.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikeWheelModel : BikeConstructorComponentSimple {
        public float radius;

        protected override void Init(Transform root, Transform target) {
            var sphereCollider = target.GetComponent<SphereCollider>();
            if(sphereCollider != null)
                sphereCollider.radius = radius;

            var wheelCollider = target.GetComponent<WheelCollider>();
            if(wheelCollider != null)
                wheelCollider.radius = radius;

            target.position = transform.position;
        }

        private void OnDrawGizmosSelected() {
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireSphere(Vector3.zero, radius);
        }
    }
}
