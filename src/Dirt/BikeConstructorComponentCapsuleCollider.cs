/*
 * Fits a target's capsule collider to ends set relative to this component. The capsule runs from
 * -bottom to top, so with top (0,1,0) and bottom (0,0.5,0) the height is |top+bottom| = 1.5 and
 * the center is (0,0.25,0).
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikeConstructorComponentCapsuleCollider : BikeConstructorComponentSimple {
        public float radius;
        public Vector3 top;
        public Vector3 bottom;

        public float height {
            get { return (top + bottom).magnitude; }
        }

        public Vector3 center {
            get { return Vector3.Lerp(-bottom, top, .5f); }
        }

        protected override void Init(Transform root, Transform target) {
            var capsuleCollider = target.GetComponent<CapsuleCollider>();

            // A target without a CapsuleCollider is only logged and left unchanged.
            if(capsuleCollider == null) {
                Debug.LogErrorFormat("Target does not have a capsule collider {0}", target);
                return;
            }

            capsuleCollider.radius = radius;
            capsuleCollider.height = height;
            capsuleCollider.center = center;

            // The collider's transform and this one are passed to TransformUtils.AssignPRSFrom
            // after the shape is set.
            TransformUtils.AssignPRSFrom(capsuleCollider.transform, transform);
        }

        private void OnDrawGizmosSelected() {
            Gizmos.matrix = transform.localToWorldMatrix;

            DebugExtension.DrawCapsule(-bottom, top, radius);
        }
    }
}
