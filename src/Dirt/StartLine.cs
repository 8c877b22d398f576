/*
 * Marks a track start line. position and distance come from the transform cached in Awake, and
 * distance is its world z coordinate.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class StartLine : MonoBehaviour
    {
        private Transform _transform;

        public Vector3 position { get { return _transform.position; } }

        public float distance { get { return _transform.position.z; } }

        public Transform respawn;
        
        private void Awake()
        {
            _transform = transform;
        }
    }
}
