/*
 * When clicked, opens the target popup through GUIPopups with arguments read from property
 * delegates, unless popups are blocked.
 */
using System.Linq;
using UnityEngine;
using Vellatix;

namespace Vellatix.NGUI {
	public class GUIButtonPopup : MonoBehaviour
	{
		[NotNullField]
		public GUIPopupInfo target;
		public bool immediate;
		public PropertyDelegate[] propeties;

		private void Awake()
		{
			propeties = propeties ?? new PropertyDelegate[0];
			propeties.ForEach(p => p.Initialize<object>());
		}

		private void OnClick()
		{
			Show();
		}

		public void Show()
		{
			var ui = GUIPopups.instance;
			if (ui.blocked)
			{
				return;
			}

			var args = propeties.Select(PropertyDelegateUtils.Get<object>).ToArray();

			ShowPopup(target, immediate, args);
		}

		/// <summary>
		/// A popup that is already Ready just gets the new arguments and refreshes. One that is
		/// absent or hiding is shown with Force. Any other state is left alone.
		/// </summary>
		public static void ShowPopup(GUIPopupInfo popupInfo, bool immediate, params object[] args)
		{
			var ui = GUIPopups.instance;
			var state = ui.GetState(popupInfo);
			if (state == GUIModuleState.Ready)
			{
				var view = ui.GetComponent(popupInfo);
				view.SetViewsParams(args);
				view.RefreshViews();

			}
			else if (state == GUIModuleState.None || state == GUIModuleState.Hiding)
			{
				var options = ShowOptions.Force;
				if (immediate)
				{
					options |= ShowOptions.Immediate;
				}
				ui.Show(popupInfo, options, args);
			}
		}
	}
}
