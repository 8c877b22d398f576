/*
 * Starts the linked action only if no action resolved from others is executing. Infos that resolve
 * to null are skipped, and the run then waits for the linked action to finish.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionCheckOther : AppActionCoroutine
	{
		public AppActionInfo[] others;

		public AppAction action;

		protected override IEnumerator C_Action()
		{
			AppActions instance = AppModules.GetInstance<AppActions>();
			if (others.SelectNotNull(i => instance.GetAction(i)).Any(i => i.executing))
			{
				DebuggableUtils.Log(this, "Some other action executing");
				yield break;
			}
			this.action.StartAction();
			while (this.action.executing)
				yield return 0;
		}
	}
}
