/*
 * Runs the action from GetLink and waits for it. A null link logs a warning and ends; a link that
 * cannot start ends quietly. Otherwise OnLinkFinish runs, whether or not CheckStart passed.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public abstract class AppActionLinkBase : AppActionCoroutine
	{
		public bool silent;

		public abstract AppAction GetLink();

		protected override IEnumerator C_Action()
		{
			AppAction link = this.GetLink();
			if (link == null)
			{
				DebuggableUtils.LogWarning(this, "No link action");
				yield break;
			}
			if (!link.canStart)
			{
				yield break;
			}
			if (link.CheckStart(!this.silent))
			{
				link.ForseStart();
				while (link.executing)
					yield return 0;
			}
			this.OnLinkFinish();
		}

		protected virtual void OnLinkFinish()
		{
		}
	}
}
