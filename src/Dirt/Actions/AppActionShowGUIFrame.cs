/*
 * Makes frameInfo the current GUI frame. It does nothing if the frame is already current and shows
 * it if it is not in the stack.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowGUIFrame : AppActionCoroutine
	{
		[NotNullField]
		public GUIFrameInfo frameInfo;

		protected override IEnumerator C_Action()
		{
			GUIFrames gui = GUIFrames.instance;
			if (gui.GetCurrentFrameInfo() == frameInfo)
			{
				yield break;
			}
			if (!gui.ContainsInStack(frameInfo))
			{
				yield return gui.Show(frameInfo, ShowOptions.Force);
				yield break;
			}
			// If the frame is in the stack, frames are hidden at once until the target is next
			// below. The last hide is waited on.
			while (gui.GetPreviousFrameInfo() != frameInfo)
			{
				gui.Hide(gui.GetCurrentFrameInfo(), ShowOptions.ForceImmediate);
			}
			yield return gui.Hide(gui.GetCurrentFrameInfo(), ShowOptions.Force);
		}
	}
}
