/*
 * Base component for a leaderboard. LoadPlayers runs at most one load at a time and can wait
 * before loading. It lets a subclass fetch the players, then stamps them with the point type and
 * the local player data. It stores them in its GameLeaderboardData and raises the static updated
 * event.
 */
using System;
using System.Collections;
using UnityEngine;


namespace Vellatix.Dirt
{
	public abstract class GameLeaderboard : MonoBehaviour, IGameLeaderboardController
	{
		#region Parameters

		/// <summary>
		/// Seconds to wait before fetching; zero or a negative value skips the wait.
		/// </summary>
		[SerializeField] float _delay;

		#endregion

		#region Events

		public static event Action<GameLeaderboard> updated;

		#endregion

		#region Data

		public PointType pointsType;
		public int testUsersCount;

		GameLeaderboardData _leaderboardData;

		public GameLeaderboardData leaderboardData
		{
			get { return _leaderboardData; }
		}

		bool _loading;

		public bool loading
		{
			get { return _loading; }
		}

		#endregion

		#region Methods

		void Awake ()
		{
			// The data object only exists after Awake, so this component must be awake before
			// leaderboardData, LoadPlayers or ClearPlayers are used.
			_leaderboardData = new GameLeaderboardData(this);
		}

		public Coroutine LoadPlayers ()
		{
			// A second call while loading does not start another fetch; it returns a coroutine
			// that waits until the running load ends.
			return _loading == false
				? this.StartCoroutine(C_StartLoadPlayers)
				: this.WaitWhile(l => l._loading);
		}

		public void ClearPlayers ()
		{
			_leaderboardData.Clear();
		}

		IEnumerator C_StartLoadPlayers ()
		{
			_loading = true;

			var result = new CoroutineResult<GameLeaderboardPlayer[]>();

			if( _delay > 0f )
			{
				yield return new WaitForSeconds( _delay );
			}

			yield return this.StartCoroutine( C_LoadPlayers, result );

			// C_LoadPlayers must leave a non-null array in result, because the ForEach below
			// dereferences it.
			var players = result.resultValue;

			players.ForEach( p => p.pointType = pointsType );

			// Entries for the local player get their user data swapped for the shared
			// LocalPlayerData instance.
			players.Where( p => p.userData.IsLocalPlayer() ).ForEach( p => p.userData = LocalPlayerData.instance );
			
			_leaderboardData.SetPlayers( players );

			_loading = false;
			
			updated.SafeInvoke( this );
		}

		protected abstract IEnumerator C_LoadPlayers (CoroutineResult<GameLeaderboardPlayer[]> result);

		void IGameLeaderboardController.ReloadLeaderboard ()
		{
			LoadPlayers();
		}

		void IGameLeaderboardController.ClearLeaderboard ()
		{
			ClearPlayers();
			// ClearPlayers on its own raises only the data's changed event; this path raises
			// updated as well.
			updated.SafeInvoke( this );
		}

		#endregion
	}
}
