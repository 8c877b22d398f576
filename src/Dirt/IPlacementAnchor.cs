/*
 * Settings for placing a transform: optional rotation, a screen anchor with offset scale, a source
 * transform and Pivot2D point, pixel snapping, a relative transform with offsets, and its own
 * size, pivot and scale.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public interface IPlacementAnchor
    {
        Transform transform { get; }

        bool rotate { get; }

        bool useScreenAnchor { get; }
        Vector2 screenOffsetScale { get; }

        Transform anchorSource { get; }
        Pivot2D anchorType { get; }

        bool pixelPerfect { get; }

        Transform anchorRelative { get; }
        Vector2 relativeOffset { get; }
        Vector2 anchorDelta { get; }

        bool considerInactive { get; }

        Vector2 selfScale { get; }

        Vector2 GetSelfSize();
        Vector2 GetSelfPivot();
    }
}
