/*
 * GUI view over an IGameLeaderboardController item. It exposes the loading state and the
 * leaderboard data, and refreshes itself while enabled whenever that controller's data raises
 * changed.
 */
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
	public class GUIItemViewIGameLeaderboardController : GUIItemView
	{
		public IGameLeaderboardController controller
		{
			get { return GetItem<IGameLeaderboardController>(); }
		}

		#region Data

		public bool loading
		{
			get { return controller.loading; }
		}

		public GameLeaderboardData leaderboardData
		{
			get { return controller.leaderboardData; }
		}

		public bool hasData
		{
			get { return leaderboardData.hasData; }
		}

		public bool hasRecords
		{
			// True only once data has been set and at least one player is listed; a loaded but
			// empty board gives false.
			get { return hasData && players.Any(); }
		}

		public bool hasMe
		{
			get { return localPlayer != null; }
		}

		public bool hasPosition
		{
			get { return leaderboardData.localPlayerHasPosition; }
		}

		public int myPosition
		{
			// One-based rank of the local player. With no position the stored -1 becomes 0, so
			// check hasPosition first.
			get { return leaderboardData.localPlayerPosition + 1; }
		}

		public ReadOnlyCollection<GameLeaderboardPlayer> players
		{
			get { return leaderboardData.players; }
		}

		public GameLeaderboardPlayer localPlayer
		{
			get { return leaderboardData.localPlayer; }
		}

		public GameLeaderboardPlayer firstPlayer
		{
			get { return leaderboardData.firstPlayer; }
		}

		public bool hasFirstPlayer
		{
			get { return firstPlayer != null; }
		}

		#endregion

		#region Methods

		void OnEnable ()
		{
			GameLeaderboardData.changed += OnLeaderboardUpdated;
		}

		void OnDisable ()
		{
			GameLeaderboardData.changed -= OnLeaderboardUpdated;
		}

		void OnLeaderboardUpdated (GameLeaderboardData data)
		{
			// The changed event is static and fires for every leaderboard, so the view reacts only
			// to data owned by its own controller.
			if( data.controller == item )
			{
				OnBehaviourUpdated();
			}
		}

		public void ReloadLeaderboard ()
		{
			controller.ReloadLeaderboard();
			// Refreshed straight after the call, so any state the controller set during it, such
			// as loading, is shown.
			OnBehaviourUpdated();
		}

		public void ClearLeaderboard ()
		{
			controller.ClearLeaderboard();
		}

		#endregion
	}
}
