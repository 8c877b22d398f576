/*
 * Placement element that sizes and positions a UIWidget. The size step measures a source transform
 * or the screen, applies scale, delta and pixel rounding, and writes the selected axes to the
 * widget's width and height. The anchor step passes the element as IPlacementAnchor to
 * PlacementUtils.UpdateAnchor, exposing the anchor fields along with the widget's current size and
 * pivot offset. Anchor and size sources and the screen flags are captured in FindComponents. The
 * size settings for screen offset scale and inactive handling are copied in on every update.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(UIWidget))]
    public class PlacementElementUIWidget : PlacementElement, IPlacementAnchor
    {
        /// <summary>
        /// Flag values: Both is 3, so IsFlag tests each axis bit separately.
        /// </summary>
        public enum SizeType
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Both = Horizontal | Vertical
        }

        public bool rotate;

        [Header("Anchor source")]
        public bool useScreenAnchor;

        public Vector2 screenOffsetScaleOnAncor = Vector2.zero;

        public Transform anchorSource;

        [Header("Anchor settings")]
        public Pivot2D anchorType;

        public Transform anchorRelative;

        public bool anchorPixelPerfect = true;

        public Vector2 anchorRelativeOffset = Vector2.zero;

        public Vector2 anchorWidgetScale = Vector2.one;

        public Vector2 anchorDelta = Vector2.zero;

        public bool anchorConsiderInactive = false;

        [Header("Size source")]
        public bool useScreenSize;

        public Vector2 screenOffsetScaleOnSize = Vector2.zero;

        public Transform sizeSource;

        [Header("Size settings")]
        public SizeType sizeType;

        public bool sizePixelPerfect = true;

        public Vector2 sizeScale = Vector2.one;

        public Vector2 sizeDelta = Vector2.zero;

        public bool sizeConsiderInactive = false;

        private UIWidget _widget;

        private Transform _transform;

        private PlacementUtils.PlacementData _acnhorData;

        private PlacementUtils.PlacementData _sizeData;

        /// <summary>
        /// Shared with the size step, so one rotate flag swaps axes for both sizing and anchoring.
        /// </summary>
        bool IPlacementAnchor.rotate
        {
            get
            {
                return rotate;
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
                return screenOffsetScaleOnAncor;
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
                return anchorPixelPerfect;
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
                return anchorRelativeOffset;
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
                return anchorConsiderInactive;
            }
        }

        Vector2 IPlacementAnchor.selfScale
        {
            get
            {
                return anchorWidgetScale;
            }
        }

        /// <summary>
        /// Reads the widget's live dimensions, which UpdateSize may have just changed.
        /// </summary>
        Vector2 IPlacementAnchor.GetSelfSize()
        {
            return new Vector2(_widget.width, _widget.height);
        }

        Vector2 IPlacementAnchor.GetSelfPivot()
        {
            return _widget.pivotOffset;
        }

        public override void FindComponents()
        {
            _transform = transform;
            _widget = GetComponent<UIWidget>();

            // The source transforms and useScreenAnchor/useScreenSize are fixed here, so changing
            // them later needs another FindComponents call.
            _acnhorData = new PlacementUtils.PlacementData(anchorSource, _transform, useScreenAnchor);
            _sizeData = new PlacementUtils.PlacementData(sizeSource, _transform, useScreenSize);
        }

        public override void UpdatePlacement()
        {
            // Size is applied first, so any GetSelfSize call during anchoring sees the new width
            // and height.
            UpdateSize();
            PlacementUtils.UpdateAnchor(this, _acnhorData);
        }

        private void UpdateSize()
        {
            // && binds tighter than ||, so this exits when there is neither screen sizing nor a
            // source, or when no axis is selected.
            if (!useScreenSize && sizeSource == null || sizeType == SizeType.None)
            {
                return;
            }
            
            bool sizeX = sizeType.IsFlag(SizeType.Horizontal);
            bool sizeY = sizeType.IsFlag(SizeType.Vertical);

            // Copied in on each update, so inspector changes to these two size settings apply
            // without calling FindComponents again.
            _sizeData.screenOffsetScale = screenOffsetScaleOnSize;
            _sizeData.considerInactive = sizeConsiderInactive;
            var size = PlacementUtils.CalculateBounds(_sizeData);
            // Scale comes before delta. For example, source width 300 with sizeScale.x 0.5 and
            // sizeDelta.x -20 gives 130, then ToPixels rounds according to sizePixelPerfect.
            int width = PlacementUtils.ToPixels(size.size.x * sizeScale.x + sizeDelta.x, sizePixelPerfect);
            int height = PlacementUtils.ToPixels(size.size.y * sizeScale.y + sizeDelta.y, sizePixelPerfect);

            // Rotate swaps both the flags and the values, so a Horizontal setting drives the
            // widget height from the source width.
            if (rotate)
            {
                CommonUtils.Swap(ref sizeX, ref sizeY);
                CommonUtils.Swap(ref width, ref height);
            }

            if (sizeX)
            {
                _widget.width = width;
            }

            if (sizeY)
            {
                _widget.height = height;
            }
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
