/*
 * Adds or reuses a LookAt on this object that aims at the target, with up taken relative to the
 * bike root, and applies it at once.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class BikeConstructorComponentLookAt : BikeConstructorComponentSimple {
        protected override void Init(Transform root, Transform target) {
            AddLookAt(transform, target, root);
        }

        private void AddLookAt(Transform t, Transform point, Transform root) {
            var lookAt = t.gameObject.GetComponent<LookAt>(true);
            lookAt.point = point;
            lookAt.relativeTo = root;

            lookAt.ForceUpdate();
        }
    }
}
