/*
 * Sends its messages whenever an NGUI click lands on an object that this cached transform
 * IsParentOf, so a parent reacts to clicks on its children. Send fires them directly.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class NGUIChildButton : MonoBehaviour
	{
		[MessageDelegateSettings]
		public MessageDelegate[] messages;

		private Transform _transform;

		private void Awake()
		{
			_transform = transform;
		}

		private void OnEnable()
		{
			UICamera.onClick += OnClick;
		}

		private void OnDisable()
		{
			UICamera.onClick -= OnClick;
		}

		private void OnClick(GameObject go)
		{
			if (_transform.IsParentOf(go.transform))
				Send();
		}

		public void Send()
		{
			messages.Invoke();
		}
	}
}
