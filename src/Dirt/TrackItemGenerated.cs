/*
 * A track piece whose profile is an animation curve: keyframe time is distance along the piece and
 * keyframe value is height. The piece starts at the local origin and ends at the last keyframe, so
 * length is that key's time. Gizmos draw the curve sampled as a spline in blue.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using UnityEngine;

    public class TrackItemGenerated : TrackItemBase
    {
        public AnimationCurve relief;
        public TrackItemSettings settings;

        public override Vector3 deltaEnd { get { var keyframe = relief[relief.length - 1]; return new Vector3( 0, keyframe.value, keyframe.time ); } }
        public override Vector3 deltaStart { get { return Vector3.zero; } }
        public override float length { get { return relief[relief.length - 1].time; } }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            SplinePoint prevPoint = null;
            foreach ( SplinePoint point in GetSpline( 5f, 5f ) )
            {
                if ( prevPoint != null )
                {
                    // Spline x maps to local z and spline y to local y, matching the layout
                    // deltaEnd uses.
                    Vector3 v1 = transform.TransformPoint( new Vector3( 0, prevPoint.pos.y, prevPoint.pos.x ) );
                    Vector3 v2 = transform.TransformPoint( new Vector3( 0, point.pos.y, point.pos.x ) );

                    Gizmos.DrawLine( v1, v2 );
                }
                prevPoint = point;
            }
        }

        public IEnumerable<SplinePoint> GetSpline( float maxAngle, float maxDist )
        {
            return relief.GetSpline( maxAngle, maxDist );
        }
    }
}
