/*
 * Tracks progress through main quests ordered by index: Awake caches the highest index, each
 * profile reload sets the current index and its quest, and claiming sends a server command whose
 * callback shows the rewards.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MainQuest : MonoBehaviour, IProfileLoader
	{
		[NotNullField]
		public GameServerCommandInfo	claimRewardCommand;
		private int						_currentQuestIndex;
		private int						_lastQuestIndex;
		private MainQuestInfo			_currentQuestInfo;

		public MainQuestInfo	currentQuestInfo	{ get { return _currentQuestInfo; } }
		/// <summary>
		/// For example, if the last quest has index 5, a server index of 6 means all quests are
		/// done.
		/// </summary>
		public bool				allQuestCompleted	{ get { return _currentQuestIndex > _lastQuestIndex; } }

		private void Awake()
		{
			_lastQuestIndex = DB.GetItems<MainQuestInfo>().Max( q => q.index );
		}

		void IProfileLoader.Reload( bool reset, ServerProfileData data )
		{
			_currentQuestIndex = data.GetInt32( "currentMainQuestIndex" );
			// Null when no quest has this index, as past the last one.
			_currentQuestInfo = DB.GetItems<MainQuestInfo>().FirstOrDefault( q => q.index == _currentQuestIndex );
		}

		public void ClaimMainQuestReward( MainQuestInfo item )
		{
			var cmd = GameServer.instance.CreateCommand( claimRewardCommand );

			cmd.data.Set( "item", item.name );
			cmd.callback = () => AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand( cmd );

			cmd.start();
		}
	}
}
