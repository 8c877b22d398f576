/*
 * Playable module that, on Init, registers one GlobalRankedLevelEntry for each
 * GlobalRankedLevelInfo in the database; its Reload does nothing with profile data.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GlobalRankedLevels : PlayableModule<GlobalRankedLevelInfo, GlobalRankedLevelEntry>
	{
		public GameLeaderboardInfo[]	leaderboards;

		protected override void Init()
		{
			foreach ( var entry in DB.GetItems<GlobalRankedLevelInfo>() )
			{
				AddItemEntry( new GlobalRankedLevelEntry( entry ) );
			}
		}

		public override void Reload( bool reset, ServerProfileData data ) { }
	}
}
