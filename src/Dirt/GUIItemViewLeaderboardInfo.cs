/*
 * GUI view for a leaderboard database item. On each item update it resolves the matching
 * GameLeaderboard from the GameLeaderboards registry and can load its players once. It re-renders
 * when leaderboard data changes or a leaderboard reports updated. Load and clear commands are
 * forwarded to the resolved leaderboard.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewLeaderboardInfo : GUIDBItemView 
	{
		#region Parameters

		/// <summary>
		/// When set, OnUpdateItem starts a load if the leaderboard has no data yet.
		/// </summary>
		[SerializeField] bool _autoLoadPlayers;

		#endregion

		#region Data

		GameLeaderboard _leaderboard;

		public GameLeaderboardInfo gameLeaderboardInfo
		{
			get { return GetItem<GameLeaderboardInfo>(); }
		}

		public GameLeaderboard leaderboard
		{
			get { return _leaderboard; }
		}

		#endregion
		#region Leaderboard

		public GameLeaderboardData leaderboardData
		{
			get { return _leaderboard.leaderboardData; }
		}

		[System.Obsolete("Always can use")]
		public bool canUse
		{
			get { return true; }
		}

		public bool hasPlayers
		{
			get { return leaderboardData.hasData; }
		}

		public bool hasRecords
		{
			get { return hasPlayers && players.Any(); }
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
			// One-based rank of the local player; the -1 used for no position shows as 0, so check
			// hasPosition first.
			get { return leaderboardData.localPlayerPosition + 1; }
		}

		public bool focusOnMe
		{
			get { return gameLeaderboardInfo.focusOnMe; }
		}

		public ReadOnlyCollection<GameLeaderboardPlayer> players
		{
			get { return leaderboardData.players; }
		}

		public GameLeaderboardPlayer localPlayer
		{
			get { return leaderboardData.localPlayer; }
		}

		#endregion

		#region Methods

		protected override void OnUpdateItem ()
		{
			// Must run before any other member is used, since the data properties and commands all
			// dereference _leaderboard.
			_leaderboard = GameLeaderboards.instance.GetLeaderboard(gameLeaderboardInfo);

			if( _autoLoadPlayers )
			{
				CheckLeaderboard();
			}
		}

		public void CheckLeaderboard ()
		{
			if( !hasPlayers )
			{
				// Loads only when no data has been set since the last clear, so reopening the view
				// reuses the cached players.
				leaderboard.LoadPlayers();
			}
		}

		public void UpdateLeaderboard ()
		{
			// Unlike CheckLeaderboard, this always reloads, even when data is cached.
			leaderboard.LoadPlayers();
		}

		void OnEnable ()
		{
			GameLeaderboardData.changed += OnLeaderboardDataChanged;
			GameLeaderboard.updated += OnLeaderboardUpdated;
		}

		void OnDisable ()
		{
			GameLeaderboardData.changed -= OnLeaderboardDataChanged;
			GameLeaderboard.updated -= OnLeaderboardUpdated;
		}

		void OnLeaderboardDataChanged (GameLeaderboardData data)
		{
			if( data.controller == item )
			{
				OnBehaviourUpdated();
			}
		}

		void OnLeaderboardUpdated (GameLeaderboard leaderboard)
		{
			// The updated event is static, so it is filtered to the leaderboard this view
			// resolved.
			if( this.leaderboard == leaderboard )
			{
				OnBehaviourUpdated();
			}
		}

		public void LoadPlayers ()
		{
			_leaderboard.LoadPlayers();
		}


		public void ClearCache ()
		{
			_leaderboard.ClearPlayers();
		}

		#endregion
	}
}
