/*
 * Collects tutorial GUI elements for every configured key and hands them to the active tutorial
 * GUI as one set, then optionally waits until it has none active. A missing tutorial GUI or an
 * empty match list ends the coroutine with a warning and nothing activated.
 */
namespace Vellatix.Dirt.Actions
{
    using System.Collections;
    using System.Collections.Generic;

    public class AppActionActivateTutorialElement : AppActionCoroutine
    {
        public string[] keys;
        public bool hardSearch;
        public bool closeByAnyTap;
        public bool blockInput;

        public bool waitWhileActive;

        protected override IEnumerator C_Action()
        {
            var tutorial = AppModules.GetInstance<TutorialActiveGUI>();
            if ( tutorial == null )
            {
                this.LogWarning( "No TutorialActiveGUI instance" );
                yield break;
            }

            var elements = new List<Views.GUIViewTutorialElement>();
            foreach ( var key in keys )
            {
                // hardSearch is passed inverted, so false here sends true to FindElements. Matches
                // from all keys are merged without removing duplicates.
                elements.AddRange( Views.GUIViewTutorialElement.FindElements( key, !hardSearch ) );
            }

            if ( !elements.Any() )
            {
                this.LogWarningFormat( "No tutorial elements with key: \"{0}\"", keys.PrintAll() );
                yield break;
            }

            tutorial.SetActiveElements( elements, blockInput, closeByAnyTap );

            if ( waitWhileActive )
            {
                // Polls once per frame, so this action never finishes while the tutorial keeps an
                // element active.
                while ( tutorial.hasActiveElement )
                {
                    yield return 0;
                }
            }
        }
    }
}
