/*
 * Helpers for track items: world start and end points from local offsets, a check for items turned
 * around, editor gizmos, and chaining items end to start. Gizmo lines need a Track, which is found
 * once and kept in a static field.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class TrackItemUtils
    {
        public static Vector3 GetStartPoint( this ITrackItem trackItem )
        {
            return trackItem.transform.TransformPoint( trackItem.deltaStart );
        }

        public static Vector3 GetEndPoint( this ITrackItem trackItem )
        {
            return trackItem.transform.TransformPoint( trackItem.deltaEnd );
        }

        public static bool IsRotated( this ITrackItem trackItem )
        {
            // True when the y rotation is within one degree of 180: 179.5 passes, 181.2 does not.
            return Mathf.Abs( trackItem.transform.eulerAngles.y - 180 ) < 1;
        }

        public static void DrawGizmosPoints( ITrackItem trackItem )
        {
            Vector3 start = trackItem.GetStartPoint();
            Vector3 end = trackItem.GetEndPoint();

            Color color = Color.blue;
            color.a = 0.75f;
            Gizmos.color = color;
            Gizmos.DrawSphere( start, 0.9f );
            Gizmos.DrawLine( start, end );

            color = Color.red;
            color.a = 0.75f;
            Gizmos.color = color;
            Gizmos.DrawSphere( end, 1.1f );

            Gizmos.color = Color.white;
        }

        /// <summary>
        /// Shared by all gizmo drawing and searched for again only while it is null, for example
        /// after that Track is destroyed.
        /// </summary>
        static Track _gizmosTrack;

        public static void DrawGizmosLines( ITrackItem trackItem )
        {
            if ( _gizmosTrack == null )
            {
                _gizmosTrack = Object.FindObjectOfType<Track>();
            }
            if ( _gizmosTrack != null )
            {
                trackItem.DrawTrackItemLines( _gizmosTrack );
            }
        }

        public static void RepositionTrackItems( IEnumerable<ITrackItem> trackItems )
        {
            Vector3 end = Vector3.zero;
            bool first = false;

            foreach ( var trackItem in trackItems )
            {
                if ( !first )
                {
                    // The first item is moved by its negated start offset, with the sign flipped
                    // back when the item is rotated.
                    var delta = -trackItem.deltaStart.Y( 0 );
                    if ( trackItem.IsRotated() )
                    {
                        delta *= -1;
                    }

                    trackItem.transform.localPosition = delta;
                    first = true;
                }
                else
                {
                    // Each later item is shifted so that its start point meets the previous end
                    // point. A previous end at z 30 and an own start at z 12 move the item by +18
                    // in z.
                    trackItem.transform.position += end - trackItem.GetStartPoint();
                }
                end = trackItem.GetEndPoint();
            }
        }

        public static void DrawTrackItemLines( this ITrackItem trackItem, Track track )
        {
            Vector3 start = trackItem.GetStartPoint();
            Vector3 end = trackItem.GetEndPoint();

            foreach ( var line in track.playerLines )
            {
                Vector3 s = start;
                // Draws one copy of the start-to-end line for each player line, shifted by that
                // value in x.
                s.x += line;
                Vector3 e = end;
                e.x += line;

                Gizmos.DrawLine( s, e );
            }
        }
    }
}
