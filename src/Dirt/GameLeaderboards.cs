/*
 * Global registry that, in Awake, creates one GameLeaderboard per leaderboard database entry,
 * places it under itself and maps the entry to it. Views look leaderboards up by entry, and
 * ClearCache clears all of them at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Vellatix.Dirt
{
	public class GameLeaderboards : MonoBehaviour
	{
		#region Implementation

		static GameLeaderboards _instance;

		readonly Dictionary<GameLeaderboardInfo,GameLeaderboard> _leaderboards = new Dictionary<GameLeaderboardInfo,GameLeaderboard>();

		public static GameLeaderboards instance
		{
			get { return _instance; }
		}

		void Awake ()
		{
			// Only the instance accepted as the global one builds the registry; any other returns
			// here.
			if( this.CheckGlobalInstance( ref _instance ) == false )
				return;

			var leaderboards = DB.GetItems<GameLeaderboardInfo>();

			foreach( var item in leaderboards )
			{
				// The prefab comes from the entry's supported implementation, or from the entry
				// itself when there is none.
				var impl = item.GetSupportedImplementationOrSelf();
				var obj = DBUtils.LoadPrefab<GameLeaderboard>( impl ).Clone();

				obj.transform.ResetPRS( transform );
				obj.name = item.name;
				
				// Dictionary.Add throws if the same entry comes twice.
				_leaderboards.Add( item, obj );
			}
		}

		#endregion

		#region Methods

		public GameLeaderboard GetLeaderboard ( GameLeaderboardInfo info )
		{
			return _leaderboards.GetValue( info );
		}

		public void ClearCache ()
		{
			_leaderboards.Values.ForEach( l => l.ClearPlayers() );
		}

		#endregion
	}
}
