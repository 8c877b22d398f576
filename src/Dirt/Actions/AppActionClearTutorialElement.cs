/*
 * Waits until the end of the current frame, then clears every element from the tutorial GUI, or
 * warns and stops when there is none.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;
    using UnityEngine;

    public class AppActionClearTutorialElement : AppActionCoroutine
    {
        protected override IEnumerator C_Action()
        {
            // Resumes after the frame has been rendered, so the clearing comes after this frame's
            // other updates.
            yield return new WaitForEndOfFrame();
            var tutorial = AppModules.GetInstance<TutorialActiveGUI>();
            if ( tutorial == null )
            {
                this.LogWarning( "No TutorialActiveGUI instance" );
                yield break;
            }

            tutorial.ClearElements();
        }
    }
}
