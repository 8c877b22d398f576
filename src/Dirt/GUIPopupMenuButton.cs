/*
 * Opens a popup in the parent GUIViewPopupsMenu and shows _activeRoot only while that popup is the
 * current one.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIPopupMenuButton : MonoBehaviour
	{
		[SerializeField]
		private GameObject _activeRoot;

		public GUIPopupInfo info;
		private GUIViewPopupsMenu _menu;


		void Awake()
		{
			_menu = GetComponentInParent<GUIViewPopupsMenu>();
		}
		public void G_Show()
		{
			// Clicking the popup that is already current does nothing. Otherwise the old popup is
			// hidden before the new one is shown.
			if(_menu.currentPopup == info)
				return;

			_menu.HidePopup();
			_menu.ShowPopup(info);
		}

		void OnEnable()
		{
			_menu.popupUpdated += OnPopupUpdated;
		}
		void OnDisable()
		{
			_menu.popupUpdated -= OnPopupUpdated;
		}

		void OnPopupUpdated()
		{
			_activeRoot.ChangeActive(_menu.currentPopup == info);
		}
	}
}
