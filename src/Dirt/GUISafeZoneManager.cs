/*
 * Publishes the inspector's screen-edge offsets to the static PlacementUtils offsets and keeps
 * every placement panel in step with them. It does this on Awake, on every UICamera screen resize
 * while enabled, and whenever UpdateScreenOffsets is given new values. Placement refreshes go
 * through PlacementPanel.UpdateAll(false), so panels are only marked and reposition at the end of
 * the frame rather than at once.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUISafeZoneManager : MonoBehaviour
    {
        public float leftOffset;
        public float rightOffset;
        public float topOffset;
        public float bottomOffset;

        private Rect _safeZoneRect;

        void Awake()
        {
            UpdateScreenSize();
        }

        void OnEnable()
        {
            UICamera.onScreenResize += OnScreenResize;
        }

        void OnDisable()
        {
            UICamera.onScreenResize -= OnScreenResize;
        }

        Rect GetSafeZoneRect()
        {
            return Rect.MinMaxRect(leftOffset, topOffset, Screen.width - leftOffset - rightOffset, Screen.height - topOffset - bottomOffset);
        }

        public void UpdateScreenSize()
        {
            _safeZoneRect = GetSafeZoneRect();

            PlacementUtils.screenLeftOffset = leftOffset;
            PlacementUtils.screenRightOffset = rightOffset;
            PlacementUtils.screenBottomOffset = bottomOffset;
            PlacementUtils.screenTopOffset = topOffset;
        }

        public void OnScreenResize()
        {
            UpdateScreenSize();
            UpdatePlacements();
        }

        public void UpdatePlacements()
        {
            PlacementPanel.UpdateAll(false);
        }

        /// <summary>
        /// Builds the rectangle from the old offsets and then from the new ones. Offsets are
        /// republished and panels marked only when the rectangle differs, so repeated calls with
        /// the same values cost no placement pass.
        /// </summary>
        public void UpdateScreenOffsets(float leftOffset, float rightOffset, float topOffset, float bottomOffset)
        {
            var oldRect = GetSafeZoneRect();

            this.leftOffset = leftOffset;
            this.rightOffset = rightOffset;
            this.topOffset = topOffset;
            this.bottomOffset = bottomOffset;

            _safeZoneRect = GetSafeZoneRect();

            // _safeZoneRect already holds the new rectangle here, so this compares the old offsets
            // with the new ones.
            if (oldRect != _safeZoneRect)
            {
                UpdateScreenSize();
                UpdatePlacements();
            }
        }
    }
}
