/*
 * Waits while the action registered for linkInfo is executing. The lookup is cached but retried
 * while unassigned, and a link that is not alive ends the wait.
 */
namespace Vellatix.Dirt.Actions
{
	public class AppActionWhileOtherExecuted : AppActionWhile
	{
		public AppActionInfo linkInfo;

		private AppActionRoot _link;

		protected override bool wait
		{
			get
			{
				if (!ObjectUtils.IsAssigned(_link))
				{
					_link = AppModules.GetInstance<AppActions>().GetAction(linkInfo);
				}
				return ObjectUtils.IsAlive(_link) && _link.executing;
			}
		}
	}
}
