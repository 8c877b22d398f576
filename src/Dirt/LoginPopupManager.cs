/*
 * Shows the login popup whenever the reported app state is anything other than Ready, and hides it
 * once the state becomes Ready. It listens for state changes only while enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class LoginPopupManager : MonoBehaviour
    {
        [NotNullField]
        public GUIPopupInfo loginPopupInfo;

        void OnEnable()
        {
            AppStateHandler.appStateChanged += OnAppStateChanged;
        }

        void OnDisable()
        {
            AppStateHandler.appStateChanged -= OnAppStateChanged;
        }

        void OnAppStateChanged(AppState state)
        {
            GUIGame.SetPopupState(loginPopupInfo, state != AppState.Ready);
        }
    }
}
