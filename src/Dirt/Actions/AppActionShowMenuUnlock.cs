/*
 * Coroutine action that shows the unlock popup with the menu element as its argument, then yields
 * whatever GUIPopups.Show returns before it finishes.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Actions
{
    public class AppActionShowMenuUnlock : AppActionCoroutine
    {
        public GUIFrameMenuElementInfo target;
        public GUIPopupInfo popup;

        protected override IEnumerator C_Action()
        {
            yield return GUIPopups.instance.Show(popup, ShowOptions.None, target);
        }
    }
}
