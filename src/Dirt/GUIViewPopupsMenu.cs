/*
 * Hosts one popup at a time inside a view and keeps the current popup through params, save and
 * load. On show it displays that popup, or defaultPopup when none is set. Hiding the view
 * force-hides the popup immediately. As the frame's custom back handler, it first returns to
 * defaultPopup before letting the frame close. popupUpdated fires after each show or hide that
 * takes effect.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class GUIViewPopupsMenu : GUIView, ICustomFrameBack
	{
		public GUIPopupInfo defaultPopup;
		public bool skipDefaultOnBack;

		private GUIPopupInfo _currentPopup;

		public event System.Action popupUpdated;

		public GUIPopupInfo currentPopup
		{
			get { return _currentPopup; }
		}

		public override void OnParams(object[] args)
		{
			// An empty args array throws here, because args[0] is required.
			_currentPopup = (GUIPopupInfo) args[0];
		}

		public override void OnLoadData(Hash hash)
		{
			_currentPopup = hash.GetDBItem<GUIPopupInfo>("current", null);
		}

		public override void OnSaveData(Hash hash)
		{
			hash.Set("current", (DBItem) _currentPopup);
		}

		protected override void OnShow()
		{
			if (_currentPopup == null)
				_currentPopup = defaultPopup;
			ShowPopup(_currentPopup);
		}

		protected override void OnHide()
		{
			HidePopup();
		}

		public bool CustomBack()
		{
			// Returns true, which keeps the frame open, only when skipping is off, a default
			// exists and it isn't current. For example, from popup B the first back shows the
			// default and the second back returns false.
			if (!skipDefaultOnBack && defaultPopup != null && currentPopup != defaultPopup)
			{
				HidePopup();
				ShowPopup(defaultPopup);
				return true;
			}
			return false;
		}

		public void ShowPopup(GUIPopupInfo info)
		{
			// Does nothing unless the view is shown, so params or load only pick the popup that
			// OnShow later displays.
			if (info != null && showed)
			{
				GUIPopups.instance.Show(info);
				_currentPopup = info;
				popupUpdated.SafeInvoke();
			}
		}

		public void HidePopup()
		{
			if (_currentPopup != null)
			{
				GUIPopups.instance.Hide(_currentPopup, ShowOptions.ForceHideImmediate);
				_currentPopup = null;
				popupUpdated.SafeInvoke();
			}
		}
	}
}
