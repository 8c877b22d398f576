/*
 * Despite its name, the action polls every frame while targetPopup is shown and completes once
 * GUIGame reports it is no longer shown.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Actions
{
    public class AppActionWaitPopupShowed : AppActionCoroutine
    {
        public GUIPopupInfo targetPopup;

        protected override IEnumerator C_Action()
        {
            var gui = GUIPopups.instance;
            while (GUIGame.IsPopupShowed(targetPopup))
            {
                yield return 0;
            }
        }
    }
}
