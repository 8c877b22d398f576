/*
 * Keeps this object at point's position plus delta every frame, in edit mode too.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    [ExecuteInEditMode]
    public class MoveTo : MonoBehaviour {
        public Transform point;
        public Vector3 delta;

        private void Update() {
            if(point == null) return;

            ForceUpdate();
        }

        public void ForceUpdate() {
            transform.position = point.position + delta;
        }
    }
}
