/*
 * Holds until the GUI is in an allowed state: the current frame is in frames and every open popup
 * is in popups. The state is checked when the run starts and again from GUI events while
 * executing, not every frame.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionWaitForGUIState : AppActionCoroutine
	{
		public GUIFrameInfo[] frames;

		public GUIPopupInfo[] popups;

		private bool _isStateCorrect;

		protected override IEnumerator C_Action()
		{
			this.RefreshState();
			while (!this._isStateCorrect)
			{
				yield return 0;
			}
			yield break;
		}

		private void OnEnable()
		{
			// Frames are rechecked only before a show, while popups are rechecked before both a
			// show and a hide.
			GUIModule<GUIFrameInfo>.beforeShow += this.OnFrame;
			GUIModule<GUIPopupInfo>.beforeShow += this.OnPopup;
			GUIModule<GUIPopupInfo>.beforeHide += this.OnPopup;
		}

		private void OnDisable()
		{
			GUIModule<GUIFrameInfo>.beforeShow -= this.OnFrame;
			GUIModule<GUIPopupInfo>.beforeShow -= this.OnPopup;
			GUIModule<GUIPopupInfo>.beforeHide -= this.OnPopup;
		}

		private void OnFrame(GUIFrameInfo obj)
		{
			if (this.executing)
			{
				this.RefreshState();
			}
		}

		private void OnPopup(GUIPopupInfo obj)
		{
			if (this.executing)
			{
				this.RefreshState();
			}
		}

		private void RefreshState()
		{
			// With no popups open, All is true, so only the current frame decides.
			this._isStateCorrect = (this.frames.Contains(GUIFrames.instance.GetCurrentFrameInfo()) && GUIPopups.instance.GetCurrentPopupInfoList().All(i => this.popups.Contains(i)));
		}
	}
}
