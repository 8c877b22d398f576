/*
 * Controls for the hangar menu camera. The view binds the camera's nearest point for the UI and
 * turns horizontal drags, on itself or on the listed drag objects, into camera scroll. While the
 * view is shown and no drag is active, each frame sets the scroll to the nearest point's scroll,
 * which keeps the camera on a point. A drag turns camera focus off until it ends. The camera and
 * UI root are found in OnShow, so the drag handlers and Update rely on it having run.
 * SetCameraBestTarget picks a start point by priority, notices and lock state.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewHangarMenuCamera : GUIView
    {
        private HangarMenuCamera _camera;

        public HangarPoint nearestPoint
        {
            get { return _camera.nearestPoint; }
        }

        public bool hasNearestPoint
        {
            get { return nearestPoint != null; }
        }

        /// <summary>
        /// Multiplier for drag deltas; only its x part is used.
        /// </summary>
        public Vector2 speed = Vector2.one;
        /// <summary>
        /// Other objects whose drags also scroll the camera.
        /// </summary>
        public GameObject[] dragObjects;

        private UIRoot _uiRoot;

        /// <summary>
        /// True between the start and end of a drag on an accepted object; it stops the snapping in
        /// Update.
        /// </summary>
        private bool _dragging;

        protected override void OnShow()
        {
            _camera = FindObjectOfType<HangarMenuCamera>();
            _uiRoot = GetComponentInParent<UIRoot>();
        }

        private void OnEnable()
        {
            HangarMenuCamera.nearestPointChanged += OnBehaviourUpdated;

            UICamera.onDragStart += OnDragStart;
            UICamera.onDragEnd += OnDragEnd;
            UICamera.onDrag += OnDrag;
        }

        private void OnDisable()
        {
            HangarMenuCamera.nearestPointChanged -= OnBehaviourUpdated;

            UICamera.onDragStart -= OnDragStart;
            UICamera.onDragEnd -= OnDragEnd;
            UICamera.onDrag -= OnDrag;
        }

        private void SetCameraBestTarget()
        {
            // Sorts a copy so that HangarMenu's own array keeps its order.
            var points = ArrayUtils.CreateCopy(HangarMenu.instance.mainMenuPoints);
            ArrayUtils.Sort(points, p => p.menuElementInfo.prioroty);

            // Keeps only unlocked points, still in priority order.
            var availableEntries = points.Where(p => p.menuElementInfo.IsUnlocked()).ToLinkedList();
            // Prefers the first unlocked point with notices, then the first unlocked point, then
            // the first point even if it is locked; the result is null only when there are no
            // points.
            var entry = availableEntries.FirstOrDefault(p => p.menuElementInfo.HasNotices()) ??
                availableEntries.FirstOrDefault() ??
                points.FirstOrDefault();

            _camera.scroll = _camera.GetMenuPointScroll(entry);
        }

        private void Update()
        {
            // Every frame the scroll is pulled back to the nearest point's value.
            if (showed && !_dragging)
                _camera.scroll = _camera.GetMenuPointScroll(_camera.nearestPoint);
        }

        private bool CheckDragObject(GameObject go)
        {
            return go == gameObject || dragObjects.Contains(go);
        }

        private void OnDragStart(GameObject go)
        {
            if (CheckDragObject(go))
            {
                _dragging = true;
                _camera.canFocus = false;
            }
        }

        private void OnDragEnd(GameObject go)
        {
            if (CheckDragObject(go))
            {
                _dragging = false;
                _camera.canFocus = true;
            }
        }

        private void OnDrag(GameObject go, Vector2 delta)
        {
            // Drag scrolling works only while the camera is at its root point. The delta is scaled
            // by pixelSizeAdjustment; for example, delta.x 10 with speed.x 1 and an adjustment of
            // 2 adds 20 to the scroll.
            if(CheckDragObject(go) && (_camera.currentPoint == _camera.rootPoint))
                _camera.scroll += delta.x * speed.x * _uiRoot.pixelSizeAdjustment;
        }
    }
}
