/*
 * Placement element that resizes its UIPanel's clip region from the bounds of a source transform
 * or of the screen. The size source is captured in FindComponents, and each update measures it,
 * applies scale and delta, and converts to pixels with pixel-perfect always on. The chosen axes,
 * optionally swapped by rotate, are written into the clip region.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(UIPanel))]
    public class PlacementElementUIPanel : PlacementElement
    {
        /// <summary>
        /// Flag values: Both is 3, so IsFlag tests Horizontal and Vertical separately.
        /// </summary>
        public enum SizeType
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Both = Horizontal | Vertical
        }

        public bool rotate;

        [Header("Size")]
        public bool useScreenSize;

        public Transform sizeSource;

        public SizeType sizeType;

        public Vector2 sizeScale = Vector2.one;

        public Vector2 sizeDelta = Vector2.zero;

        private Transform _transform;

        private UIPanel _panel;

        private PlacementUtils.PlacementData _sizeSource;

        public override void FindComponents()
        {
            _transform = transform;
            _panel = GetComponent<UIPanel>();

            _sizeSource = new PlacementUtils.PlacementData(sizeSource, _transform, useScreenSize);
        }

        public override void UpdatePlacement()
        {
            UpdateSize();
        }

        private void UpdateSize()
        {
            // Nothing changes when there is neither a source transform nor screen sizing, or when
            // no axis is selected.
            if ((sizeSource == null && !useScreenSize) || sizeType == SizeType.None)
            {
                return;
            }

            bool sizeX = sizeType.IsFlag(SizeType.Horizontal);
            bool sizeY = sizeType.IsFlag(SizeType.Vertical);

            var size = PlacementUtils.CalculateBounds(_sizeSource);
            // Scale is applied before delta. For example, a source 200 wide with sizeScale.x 0.5
            // and sizeDelta.x 10 gives 110 before pixel conversion.
            int width = PlacementUtils.ToPixels(size.size.x * sizeScale.x + sizeDelta.x, true);
            int height = PlacementUtils.ToPixels(size.size.y * sizeScale.y + sizeDelta.y, true);

            // Rotate swaps both the axis flags and the values, so a Horizontal setting then sets
            // the clip height from the source height.
            if (rotate)
            {
                CommonUtils.Swap(ref sizeX, ref sizeY);
                CommonUtils.Swap(ref width, ref height);
            }

            // Vector4 is a struct, so the region is copied, edited and assigned back. Only z
            // (width) and w (height) change, and x and y are kept.
            var clipRegion = _panel.baseClipRegion;

            if (sizeX)
            {
                clipRegion.z = width;
            }

            if (sizeY)
            {
                clipRegion.w = height;
            }

            _panel.baseClipRegion = clipRegion;

        }
    }
}
