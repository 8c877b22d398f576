/*
 * Starts the action that the subclass returns from GetActionLink and waits each frame until it
 * stops executing. A null link is logged and the run ends.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public abstract class AppActionLinkExecuter : AppActionCoroutine
	{
		public abstract AppAction GetActionLink();

		protected override IEnumerator C_Action()
		{
			AppAction actionLink = this.GetActionLink();
			if (actionLink == null)
			{
				DebuggableUtils.Log(this, "No action link");
				yield break;
			}
			actionLink.StartAction();
			while (actionLink.executing)
				yield return 0;
		}
	}
}
