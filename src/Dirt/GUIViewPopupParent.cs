/*
 * Ties a popup to this view: hiding the view hides popupInfo, but only while that popup is Ready
 * or Showing.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewPopupParent : GUIView
	{
		public GUIPopupInfo popupInfo;

        private bool targetActive
        {
            get
            {
                GUIModuleState state = GUIPopups.instance.GetState(popupInfo);
                return state == GUIModuleState.Ready || state == GUIModuleState.Showing;
            }
        }

		protected override void OnHide()
		{
			if (targetActive)
				GUIPopups.instance.Hide(popupInfo);
		}
	}
}
