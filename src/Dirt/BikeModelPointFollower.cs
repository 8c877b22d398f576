/*
 * Holds follow offsets and masks that last only in edit mode, because in play mode the component
 * removes itself at Start.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    [ExecuteInEditMode]
    public class BikeModelPointFollower : MonoBehaviour {
        public Transform source;
        public Vector3 deltaPosition;
        public Vector3 deltaAngles;
        public Vector3 positionMask = Vector3.one;
        public Vector3 anglesMask = Vector3.one;

        private void Start() {
            if(Application.isPlaying)
                Destroy(this);
        }
    }
}
