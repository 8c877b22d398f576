/*
 * Waits until the GUI frames module is idle, then opens the target frame's menu through GUIGame
 * and waits for that call.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowMenu : AppActionCoroutine
	{
		public GUIFrameMenuElementInfo target;

		protected override IEnumerator C_Action()
		{
			GUIFrames gui = GUIFrames.instance;
			while (gui.InProcess())
			{
				yield return 0;
			}
			yield return AppModules.GetInstance<GUIGame>().ShowMenu(this.target.frameInfo, null);
		}
	}
}
