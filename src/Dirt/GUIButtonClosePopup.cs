/*
 * Close hides the configured popup through the shared GUIPopups instance.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIButtonClosePopup : MonoBehaviour
	{
		public GUIPopupInfo popupInfo;

		public void Close()
		{
			GUIPopups.instance.Hide(popupInfo);
		}
	}
}
