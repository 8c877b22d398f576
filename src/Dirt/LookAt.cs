/*
 * Keeps this object turned toward point every frame, in edit mode too. Up is the normal vector,
 * turned by relativeTo's rotation when that transform is still alive.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    [ExecuteInEditMode]
    public class LookAt : MonoBehaviour {
        public Transform relativeTo;
        public Transform point;
        public Vector3 normal = Vector3.right;

        private Vector3 _currentNormal;
        private Vector3 _currentDirection;

        private void Update() {
            if(point == null) return;

            ForceUpdate();
        }

        public void ForceUpdate() {
            // ForceUpdate itself does not check point, so a direct call needs point to be set.
            _currentNormal = (!relativeTo.IsAlive() ? Quaternion.identity : relativeTo.rotation)*normal;

            transform.LookAt(point, _currentNormal);
        }

        private void OnDrawGizmosSelected() {
            Gizmos.DrawRay(transform.position, _currentNormal);

            Gizmos.color = Color.blue;
            Gizmos.DrawRay(transform.position, transform.forward);
        }
    }
}
