/*
 * Holds one leaderboard's players, the local player and its position, and whether data has been
 * set. Every SetPlayers or Clear call raises the static changed event with this instance, and
 * listeners filter by controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Vellatix.Dirt
{
	public class GameLeaderboardData
	{
		#region Events

		public static event Action<GameLeaderboardData> changed;

		#endregion

		#region Data

		public readonly IGameLeaderboardController controller;

		List<GameLeaderboardPlayer> _players = new List<GameLeaderboardPlayer>();

		bool _hasData;

		GameLeaderboardPlayer _localPlayer;

		/// <summary>
		/// -1 means the local player is not on the board.
		/// </summary>
		int _localPlayerPosition = -1;

		public GameLeaderboardData (IGameLeaderboardController controller)
		{
			this.controller = controller;
		}

		public bool hasData
		{
			get { return _hasData; }
		}

		public ReadOnlyCollection<GameLeaderboardPlayer> players
		{
			// Wraps the live list, so later SetPlayers or Clear calls show through a collection
			// returned earlier.
			get { return _players.AsReadOnly(); }
		}

		public GameLeaderboardPlayer localPlayer
		{
			get { return _localPlayer; }
		}

		public GameLeaderboardPlayer firstPlayer
		{
			get { return _players.ElementAtOrDefault( 0 ); }
		}

		public bool localPlayerHasPosition
		{
			get { return _localPlayerPosition >= 0; }
		}

		public int localPlayerPosition
		{
			get { return _localPlayerPosition; }
		}

		#endregion
		#region Methods

		public void SetPlayers( IEnumerable<GameLeaderboardPlayer> players )
		{
			// Set even for an empty list, which separates "loaded, no entries" from "never
			// loaded".
			_hasData = true;
			_players.SetItems( players );
			_localPlayer = _players.FirstOrDefault( p => p.userData.IsLocalPlayer() );
			// The position comes from the player's index, not its slot in the list: a local player
			// at slot 3 with index 41 gets position 41.
			_localPlayerPosition = _localPlayer == null ? -1 : _localPlayer.index;

			changed.SafeInvoke( this );
		}

		public void Clear()
		{
			_hasData = false;
			_players.Clear();
			_localPlayer = null;
			_localPlayerPosition = -1;

			changed.SafeInvoke( this );
		}

		#endregion
	}
}
