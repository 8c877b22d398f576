/*
 * Base for actions that show a text, either in the game helper or, when popupInfo is set, in that
 * popup forced open. Starting the action restarts a coroutine that waits for any helper already
 * showing, shows the text and waits for it to close. executing stays true from the start of the
 * coroutine until that close.
 */
namespace Vellatix.Dirt
{
    using System.Collections;
    using UnityEngine;

    public abstract class AppActionShowHelperBase : AppAction
    {
        [Header( "Empty for default" )]
        public GUIPopupInfo popupInfo;

        [Header( "Empty for Title" )]
        public string customTextKey;

        /// <summary>
        /// A null or empty customTextKey falls back to "Title".
        /// </summary>
        public string textKey { get { return !string.IsNullOrEmpty( customTextKey ) ? customTextKey : "Title"; } }
        public abstract string text { get; }

        public override bool executing { get { return _executed; } }

        private bool _executed;

        protected override void OnStartAction()
        {
            this.RestartCoroutine( C_Execute );
        }

        IEnumerator C_Execute()
        {
            _executed = true;
            while ( GUIGame.IsHelperShowed() )
            {
                yield return 0;
            }
            if ( popupInfo == null )
            {
                GUIGame.ShowHelper( text );
                while ( GUIGame.IsHelperShowed() )
                {
                    yield return 0;
                }
            }
            else
            {
                GUIPopups.instance.Show( popupInfo, ShowOptions.Force, text );
                while ( GUIGame.IsPopupShowed( popupInfo ) )
                {
                    yield return 0;
                }
            }
            _executed = false;
        }
    }
}
