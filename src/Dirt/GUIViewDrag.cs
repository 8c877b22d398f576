/*
 * Tracks UICamera drag gestures on this object or any of dragObjects, adding up a scaled scroll
 * vector the view can read as 2D, 3D or rotation values. OnShow caches the parent UIRoot, which
 * OnDrag needs to convert each delta. Subscriptions follow enable and disable.
 */
using System;
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewDrag : GUIView
	{
		public Vector2 speed = Vector2.one;
		public GameObject[] dragObjects;

		private bool _dragging;
		private Vector2 _scroll;
		private UIRoot _uiRoot;


		public bool dragging { get { return _dragging; } }
		public Vector2 scroll
		{
			get { return _scroll; }
			set { _scroll = value; }
		}
		public Vector3 scrollVector3
		{
			get { return scroll; }
			set { scroll = value; }
		}

		/// <summary>
		/// Swaps the axes, so a horizontal drag turns about Y and a vertical drag turns about X.
		/// </summary>
		public Vector3 rotationScrollVector3 { get { return new Vector3(scrollY, scrollX, 0); } }

		public float scrollX
		{
			get { return _scroll.x; }
			set { _scroll.x = value; }
		}
		public float scrollY
		{
			get { return _scroll.y; }
			set { _scroll.y = value; }
		}

		protected override void OnShow()
		{
			_uiRoot = GetComponentInParent<UIRoot>();
		}

		void OnEnable()
		{
			UICamera.onDragStart += OnDragStart;
			UICamera.onDragEnd += OnDragEnd;
			UICamera.onDrag += OnDrag;
		}

		void OnDisable()
		{
			UICamera.onDragStart -= OnDragStart;
			UICamera.onDragEnd -= OnDragEnd;
			UICamera.onDrag -= OnDrag;

			// Cleared here because the drag-end event is no longer received while disabled.
			_dragging = false;
		}

		private bool CheckDragObject(GameObject go)
		{
			return go == this.gameObject || dragObjects.Contains(go);
		}
		private void OnDragStart(GameObject go)
		{
			if(CheckDragObject(go))
			{
				_dragging = true;
				OnBehaviourUpdated();
			}
		}
		private void OnDragEnd(GameObject go)
		{
			if(CheckDragObject(go))
			{
				_dragging = false;
				OnBehaviourUpdated();
			}
		}
		private void OnDrag(GameObject go, Vector2 delta)
		{
			if(CheckDragObject(go))
			{
				// With speed (1,1), delta (10,0) and pixelSizeAdjustment 2, scroll.x grows by 20.
				_scroll += Vector2.Scale(speed, delta) * _uiRoot.pixelSizeAdjustment;
				OnBehaviourUpdated();
			}
		}

		public void ResetScroll()
		{
			_scroll = Vector2.zero;
			OnBehaviourUpdated();
		}
	}
}
