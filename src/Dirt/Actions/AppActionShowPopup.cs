/*
 * Forces a popup open with the root action's arguments. It then optionally polls the popup's state
 * one frame at a time until it has finished showing, has closed, or has finished hiding.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Actions
{
    public class AppActionShowPopup : AppActionCoroutine
    {
        public GUIPopupInfo popupInfo;
        public bool waitForShowing;
        public bool waitForClose;
        public bool waitForHiding;

        protected override IEnumerator C_Action()
        {
            GUIPopups.instance.Show(popupInfo, ShowOptions.Force, root.args);

            var popup = GUIPopups.instance.GetComponent(popupInfo);
            // waitForClose also waits out the showing phase first, so the showed loop starts only
            // once the popup is fully shown.
            if (waitForShowing || waitForClose)
            {
                while (popup.showing)
                {
                    yield return 0;
                }
            }

            if (waitForClose)
            {
                while (popup.showed)
                {
                    yield return 0;
                }
            }

            // Used alone, this check runs right after Show and returns as soon as the popup is not
            // hiding.
            if (waitForHiding)
            {
                while (popup.hiding)
                {
                    yield return 0;
                }
            }
        }
    }
}
