/*
 * Handles a back press. If popups are open, the one whose GUIBackPopup has the highest layer gets
 * Back and is closed. Otherwise the current frame is closed. In both cases, the form's first
 * ICustomFrameBack view may take over the close.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIBackFrameButton : MonoBehaviour
	{
		public void Back()
		{
			var backPopupMax = GUIPopups.instance.GetCurrentPopups()
				.SelectNotNull(p => p.GetComponent<GUIBackPopup>())
				.MaxElementOrDefault(p => p.layer);
			if (backPopupMax != null)
			{
				backPopupMax.Back();
				ClostForm(backPopupMax.GetComponent<GUIPopup>());
			}
			else
			{
				var frame = GUIFrames.instance.GetCurrentFrame();
				if (frame != null)
					ClostForm(frame);
			}
		}

		private void ClostForm(GUIFormBase form)
		{
			var customBackers = form.views.SelectOfType<ICustomFrameBack>();
			var customBackItem = customBackers.FirstOrDefault();
			// Only the first ICustomFrameBack view is asked, and the form stays open when it
			// returns true.
			if (customBackItem == null || !customBackItem.CustomBack())
				form.Close();
		}
	}
}
