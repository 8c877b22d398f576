/*
 * Each physics step copies this object's position and rotation onto target, not the other way
 * round.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class PointVisualSync : MonoBehaviour {
        public Transform target;
        public bool syncPosition;
        public bool syncRotation;
        public bool syncScale;

        private void FixedUpdate() {
            // A target that is gone turns the component off, so it stops checking until it is
            // enabled again.
            if(target.IsAlive() == false) {
                enabled = false;
                return;
            }

            var t = transform;

            if(syncPosition)
                target.position = t.position;

            if(syncRotation)
                target.rotation = t.rotation;

            if(syncScale)
                target.localScale = t.localScale;
        }
    }
}
