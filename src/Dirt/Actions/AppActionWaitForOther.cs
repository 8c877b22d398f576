/*
 * Waits each frame until the action registered for targetActionInfo stops executing, and ends at
 * once if it is already idle.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionWaitForOther : AppActionCoroutine
	{
		public AppActionInfo targetActionInfo;

		protected override IEnumerator C_Action()
		{
			AppActions instance = AppModules.GetInstance<AppActions>();
			AppActionRoot targetAction = instance.GetAction(targetActionInfo);
			while (targetAction.executing)
				yield return 0;

		}
	}
}
