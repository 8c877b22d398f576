/*
 * Opens the configured url with Application.OpenURL when clicked.
 */
using UnityEngine;

namespace Vellatix
{
	public class GUIButtonUrl : MonoBehaviour
	{
		public string url;

		private void OnClick()
		{
			Application.OpenURL(url);
		}
	}
}
