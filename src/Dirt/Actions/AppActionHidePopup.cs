/*
 * Hides the given popup only when it is currently shown and otherwise finishes at once.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;

    public class AppActionHidePopup : AppActionCoroutine
    {
        public GUIPopupInfo popupInfo;
        public bool waitForHiding;

        protected override IEnumerator C_Action()
        {
            var popups = GUIPopups.instance;
            if ( popups.IsShowed( popupInfo ) )
            {
                var coroutine = GUIPopups.instance.Hide( popupInfo );
                // The hide coroutine is yielded only when waitForHiding is set; otherwise this
                // action finishes straight away.
                if ( waitForHiding )
                {
                    yield return coroutine;
                }
            }
        }
    }
}
