/*
 * Turns the rider customization hangar by dragging and spins it on its own when left idle. Drag
 * events move the hangar rotation while the view is shown and record the time of the last drag
 * activity. Update adds a fixed amount each frame once no drag is active and the delay has passed.
 */
using Vellatix;


using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIViewRiderCustomizationHangar : GUIView {
		RiderCustomizationHangar _customization;
		UIRoot _uiRoot;

		public float speed;
		public float autoRotationSpeed;
		public float autoRotationAfterDragDelay = 1.0f;

		float _lastDragTime;
		bool _dragging;

		public float rotation {
			get { return _customization.rotation; }
			set { _customization.rotation = value; }
		}

		protected override void OnShow() {
			// Both references are taken on show, so drags before the first show would fail.
			_customization = RiderCustomizationHangar.instance;
			_uiRoot = GetComponentInParent<UIRoot>();
		}

		void OnDrag(Vector2 delta) {
			// The time is recorded even when hidden, so the idle delay restarts on any drag.
			_lastDragTime = Time.time;

			if (showed) {
				// Scaled by the root's pixel size adjustment; for example, delta.x 10, speed 0.5
				// and adjustment 2 add 10.
				rotation += delta.x * speed * _uiRoot.pixelSizeAdjustment;
			}
		}

		void OnDragStart() {
			_dragging = true;
			_lastDragTime = Time.time;
		}

		void OnDragEnd() {
			_dragging = false;
			_lastDragTime = Time.time;
		}

		void Update() {
			// The step is per frame, not per second; with the default delay it resumes one second
			// after the last drag event.
			if (showed && !_dragging && Time.time - _lastDragTime >= autoRotationAfterDragDelay) {
				rotation += autoRotationSpeed;
			}
		}
	}
}
