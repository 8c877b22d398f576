/*
 * Shows the current queued unlock in its popup, removes it from the queue and waits until that
 * popup closes. The showedOnce flag ends the loop after the first pass, so each run shows at most
 * one unlock even when more are queued.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;

    public class AppActionCheckUnlocks : AppActionCoroutine
    {
        protected override IEnumerator C_Action()
        {
            var unlocksModule = AppModules.GetInstance<UnlocksQueue>();
            var showedOnce = false;

            while ( unlocksModule.hasUnlocks && !showedOnce )
            {
                var unlockData = unlocksModule.GetCurrentUnlock();

                yield return GUIPopups.instance.Show( unlockData.popup, ShowOptions.Force, unlockData.item );
                unlocksModule.ClearCurrentUnlock();
                while ( GUIGame.IsPopupShowed( unlockData.popup ) )
                {
                    yield return 0;
                }

                showedOnce = true;
            }
        }
    }
}
