/*
 * Stands in for another registered action. executing, canStart and starting all forward to the
 * target action.
 */
namespace Vellatix.Dirt.Actions
{
	public class AppActionLink : AppAction
	{
		public AppActionInfo targetActionInfo;

		public bool silent;

		private AppActionRoot _action;

		public AppActionRoot targetAction
		{
			get
			{
				// The lookup through AppActions is cached, but it runs again while the result is
				// null, so a missing target is retried on each access.
				if (_action == null)
				{
					_action = AppModules.GetInstance<AppActions>().GetAction(targetActionInfo);
				}
				return _action;
			}
		}

		public override bool executing
		{
			get
			{
				return targetAction.executing;
			}
		}

		public override bool canStart
		{
			get
			{
				return targetAction.canStart;
			}
		}

		protected override void OnStartAction()
		{
			targetAction.StartAction(silent, null);
		}
	}
}
