/*
 * Invokes its messages on any NGUI click anywhere, except when a root in ignoreRoots IsParentOf
 * the clicked object.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIScreenButton : MonoBehaviour
	{
		public GameObject[] ignoreRoots;
		public MessageDelegate[] messages;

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
			if (ignoreRoots.Any(i => i.transform.IsParentOf(go.transform)))
				return;

			messages.Invoke();
		}
	}
}
