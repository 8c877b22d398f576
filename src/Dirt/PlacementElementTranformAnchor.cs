/*
 * Placement element that positions its own transform by passing itself, as IPlacementAnchor, to
 * PlacementUtils.UpdateAnchor. The anchor source and the screen-anchor flag are captured into
 * placement data in FindComponents, so changing them later needs another FindComponents call
 * before they take effect. The remaining inspector fields are exposed through explicit interface
 * properties and are read live. It reports no rotation and zero self scale, size and pivot, so
 * only the anchor settings drive the result.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class PlacementElementTranformAnchor : PlacementElement, IPlacementAnchor
    {
        [Header("Anchor source")]
        public bool useScreenAnchor;

        public Vector2 screenOffsetScale = Vector2.zero;

        public Transform anchorSource;

        [Header("Anchor settings")]
        public Pivot2D anchorType;

        public Transform anchorRelative;

        public bool pixelPerfect = true;

        public Vector2 relativeOffset = Vector2.zero;

        public Vector2 anchorDelta = Vector2.zero;

        public bool considerInactive = false;

        private Transform _transform;

        /// <summary>
        /// Built from anchorSource, this transform and useScreenAnchor at FindComponents time.
        /// UpdatePlacement needs FindComponents to have run first.
        /// </summary>
        private PlacementUtils.PlacementData _acnhorData;

        public override void FindComponents()
        {
            _transform = transform;
            _acnhorData = new PlacementUtils.PlacementData(anchorSource, _transform, useScreenAnchor);
        }

        public override void UpdatePlacement()
        {
            PlacementUtils.UpdateAnchor(this, _acnhorData);
        }

        /// <summary>
        /// Always false here, so this element never asks the anchor routine to swap axes.
        /// </summary>
        bool IPlacementAnchor.rotate
        {
            get
            {
                return false;
            }
        }

        bool IPlacementAnchor.useScreenAnchor
        {
            get
            {
                return useScreenAnchor;
            }
        }

        Vector2 IPlacementAnchor.screenOffsetScale
        {
            get
            {
                return screenOffsetScale;
            }
        }

        Transform IPlacementAnchor.anchorSource
        {
            get
            {
                return anchorSource;
            }
        }

        Pivot2D IPlacementAnchor.anchorType
        {
            get
            {
                return anchorType;
            }
        }

        bool IPlacementAnchor.pixelPerfect
        {
            get
            {
                return pixelPerfect;
            }
        }

        Transform IPlacementAnchor.anchorRelative
        {
            get
            {
                return anchorRelative;
            }
        }

        Vector2 IPlacementAnchor.relativeOffset
        {
            get
            {
                return relativeOffset;
            }
        }

        Vector2 IPlacementAnchor.anchorDelta
        {
            get
            {
                return anchorDelta;
            }
        }

        bool IPlacementAnchor.considerInactive
        {
            get
            {
                return considerInactive;
            }
        }

        /// <summary>
        /// Self scale, size and pivot are all zero, unlike the widget element, which reports its
        /// widget's dimensions and pivot.
        /// </summary>
        Vector2 IPlacementAnchor.selfScale
        {
            get
            {
                return Vector2.zero;
            }
        }

        Vector2 IPlacementAnchor.GetSelfSize()
        {
            return Vector2.zero;
        }

        Vector2 IPlacementAnchor.GetSelfPivot()
        {
            return Vector2.zero;
        }

        Transform IPlacementAnchor.transform
        {
            get
            {
                return transform;
            }
        }
    }
}
