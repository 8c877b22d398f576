/*
 * Turns a key press into an NGUI click on this object. Each Update checks for the input, then
 * casts a ray at the screen point of the collider's centre. The click fires only if the topmost
 * hit is this object, so a covered or hidden button ignores the key. The base class takes its
 * input test from a subclass and also runs configured messages. GUIButtonInputKey reads one key
 * code. Its Message subclass replaces the click with messages.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.NGUI
{
	public abstract class GUIButtonInputKeyBase : MonoBehaviour
	{
		public MessageDelegate[] messages;
		public bool noClickEvent;
		private Camera _camera;
		private Collider _myCollider;

		private void Awake()
		{
			_myCollider = GetComponent<Collider>();
		}

		private void OnEnable()
		{
			// The camera is looked up on each enable, because CheckCollider uses it to project the
			// collider centre.
			_camera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		private void Update()
		{
			if (CheckInput() && CheckCollider())
			{
				GotClick();
			}
		}

		protected abstract bool CheckInput();

		private bool CheckCollider()
		{
			// Without a collider there is nothing to test, so any matching input counts as a
			// click.
			if (_myCollider == null)
			{
				return true;
			}

			var center = _myCollider.bounds.center;

			var screenPoint = _camera.WorldToScreenPoint(center);
			var mouse = new UICamera.MouseOrTouch {pos = screenPoint};
			UICamera.Raycast(mouse);
			return mouse.current == gameObject;
		}

		protected virtual void GotClick()
		{
			if (!noClickEvent)
			{
				SendClick();
			}
			// Messages run even when noClickEvent suppresses the click notification.
			messages.Invoke();
		}

		public void SendClick()
		{
			if (UICamera.onClick != null)
			{
				UICamera.onClick(gameObject);
			}
			
			UICamera.Notify(gameObject, "OnClick", null);
		}
	}

	public class GUIButtonInputKey : MonoBehaviour
	{
		public KeyCode keyCode;

		private Camera _camera;
		private Collider _myCollider;

		private void OnEnable()
		{
			_camera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		private void Update()
		{
			if (CheckInput() && CheckCollider())
			{
				GotClick();
			}
		}

		private bool CheckInput()
		{
			return Input.GetKeyDown(keyCode);
		}

		private bool CheckCollider()
		{
			var collider = GetComponent<Collider>();

			if (collider == null)
			{
				return true;
			}

			var myPos = transform.position;
			// A box collider's centre is offset in local space, so it is transformed; other
			// colliders use the transform position.
			var box = GetComponent<Collider>() as BoxCollider;

			if (box != null)
			{
				myPos = transform.TransformPoint(box.center);
			}

			var screenPoint = _camera.WorldToScreenPoint(myPos);

			UICamera.MouseOrTouch mouse;
			var p = new UICamera.MouseOrTouch();
			p.pos = screenPoint;
			mouse = p;

			UICamera.Raycast(mouse);

			return mouse.current == gameObject;
		}

		protected virtual void GotClick()
		{
			if(UICamera.onClick != null)
			{
				UICamera.onClick(gameObject);
			}

			UICamera.Notify(gameObject, "OnClick", null);
		}
	}

	public class GUIButtonInputKeyMessage : GUIButtonInputKey
	{
		public MessageDelegate[] messages;

		/// <summary>
		/// Replaces the click notification completely, so only the messages are sent.
		/// </summary>
		protected override void GotClick()
		{
			messages.Invoke();
		}
	}
}
