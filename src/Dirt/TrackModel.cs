/*
 * Holds a track model's start and end offsets in local space, which start and end turn into world
 * points, plus a pivot choice. length is the absolute z difference of the two offsets.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class TrackModel : MonoBehaviour
    {
        [SerializeField]
        private MeshFilter _model;
        
        [SerializeField]
        private Pivot _xPivot;
        
        [SerializeField]
        private Vector3 _startPoint;
        
        [SerializeField]
        private Vector3 _endPoint;
        
        public Vector3 deltaStart { get { return _startPoint; } }

        public Vector3 deltaEnd { get { return _endPoint; } }

        public Vector3 start { get { return transform.TransformPoint( deltaStart ); } }
        public Vector3 end { get { return transform.TransformPoint( deltaEnd ); } }
        public float length { get { Vector3 endPoint = deltaEnd; return Mathf.Abs( endPoint.z - deltaStart.z ); } }

        public Pivot xPivot { get { return _xPivot; } }

        /// <summary>
        /// The pivot value is only stored here and returned by xPivot.
        /// </summary>
        public enum Pivot
        {
            Default,
            Left,
            Center,
            Right,
            Zero
        }
    }
}
