/*
 * Builds a box around a track item's start and end points, padded by fixed height and width
 * limits, and stores it in bounds. CreateBounds gets this component from the item's GameObject
 * through GameObjectUtils and recomputes the box.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class TrackItemBounds : MonoBehaviour
    {
        public const float MaxHeight = 70;
        public const float MinHeight = -40;
        public const float MaxWidth = 10f;
        public const float MinWidth = -10f;

        public Bounds bounds;

        public void ResetBounds()
        {
            var item = GetComponent<ITrackItem>();

            Vector3 start = item.GetStartPoint().X( 0 );
            Vector3 end = item.GetEndPoint().X( 0 );

            // The box starts with zero size at the start point. Each Encapsulate only grows it, so
            // the result is the smallest box holding every point passed.
            bounds = new Bounds( start, Vector3.zero );
            
            bounds.Encapsulate( start.Z( start.z + MinWidth ) );
            bounds.Encapsulate( start.Y( start.y + MaxHeight ) );
            bounds.Encapsulate( start.Y( start.y + MinHeight ) );

            bounds.Encapsulate( end.Z( end.z + MaxWidth ) );
            bounds.Encapsulate( end.Y( end.y + MaxHeight ) );
            bounds.Encapsulate( end.Y( end.y + MinHeight ) );
        }

        public static TrackItemBounds CreateBounds(ITrackItem item)
        {
            var bounds = GameObjectUtils.GetComponent<TrackItemBounds>( item.transform.gameObject, true );
            bounds.ResetBounds();
            return bounds;
        }
    }
}
