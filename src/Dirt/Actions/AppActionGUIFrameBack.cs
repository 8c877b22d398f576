/*
 * Hides the current GUI frame and waits for that to finish; with no current frame it ends at once.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionGUIFrameBack : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			GUIFrames module = GUIFrames.instance;
			GUIFrameInfo frameInfo = module.GetCurrentFrameInfo();
			if (frameInfo != null)
			{
				yield return module.Hide(frameInfo);
			}
		}
	}
}
