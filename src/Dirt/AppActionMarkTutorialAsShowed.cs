/*
 * Counts uses of one tutorial action: Init caches its entry, and each start of this action
 * increments the entry's usage count and then syncs the tutorial actions.
 */
namespace Vellatix.Dirt
{
    public class AppActionMarkTutorialAsShowed : AppAction
    {
        [NotNullField]
        public TutorialActionInfo actionInfo;

        private TutorialActionEntry _actionEntry;

        protected override void Init()
        {
            _actionEntry = AppModules.GetInstance<Tutorial>().GetActionEntry( actionInfo );
        }

        protected override void OnStartAction()
        {
            _actionEntry.currentUsageCount++;
            AppModules.GetInstance<Tutorial>().SyncTutorialActions();
        }
    }
}
