/*
 * Login screen view that reads the app state from AppStateHandler on each access and turns it into
 * in-progress, failed and ready flags. While enabled it refreshes its bindings on every app state
 * change. Its reconnect action asks the game server to reconnect and then asks the state handler
 * to refresh the app state.
 */
namespace Vellatix.Dirt
{
    public class GUIViewLoginMenu : GUIView
    {
        public AppState state
        {
            get { return AppModules.GetInstance<AppStateHandler>().GetState(); }
        }

        public bool loginInProcess
        {
			// Each flag matches one exact state, so in any other state all three are false.
			get { return state == AppState.ServerConnecting; }
        }

		public bool loginFailed
		{
			get { return state == AppState.ServerDisconnected; }
		}

		public bool isReady
		{
			get { return state == AppState.Ready; }
		}

        private void OnEnable()
        {
            AppStateHandler.appStateChanged += OnAppStateChanged;
        }

        private void OnDisable()
        {
            AppStateHandler.appStateChanged -= OnAppStateChanged;
        }

        private void OnAppStateChanged(AppState state)
        {
            OnBehaviourUpdated();
        }

        public void G_ServerReconnect()
        {
            GameServer.instance.Reconnect();
            AppModules.GetInstance<AppStateHandler>().RefreshAppState();
        }
    }
}
