/*
 * Hides a popup chosen at runtime. The property is initialized in Awake and read on each Close,
 * and its DBItem is cast to GUIPopupInfo.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIButtonClosePopupByProperty : MonoBehaviour
	{
		[SerializeField]
		[PropertyDelegateSettings(null, typeof(DBItem))]
		private PropertyDelegate _popupProperty;

		private void Awake()
		{
			_popupProperty.Initialize<DBItem>();
		}

		public void Close()
		{
			var popupInfo = (GUIPopupInfo) _popupProperty.Get<DBItem>();
			GUIPopups.instance.Hide(popupInfo);
		}
	}
}
