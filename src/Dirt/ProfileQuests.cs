using System.Collections.Generic;
using Vellatix.Collections;
using Vellatix.EditorUtils;
using Vellatix.Json;
using Vellatix.Server;
using Vellatix.Server.Services;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ProfileQuests : MonoBehaviour, IProfileLoader
	{
		[NotNullField]
		public GameServerCommandInfo							claimRewardCommand;
		private Dictionary<QuestGroupInfo, QuestGroupEntry>		_questGroups = new Dictionary<QuestGroupInfo, QuestGroupEntry>();

		public SelectionCollection<ProfileQuestData>	quests { get { return ServerItems.GetItems<ProfileQuestData>(); } }

		private void Awake()
		{
			foreach ( var item in DB.GetItems<QuestGroupInfo>() )
			{
				_questGroups.Add( item, new QuestGroupEntry( item ) );
			}
		}

		void IProfileLoader.Reload( bool reset, ServerProfileData data )
		{
			ServerItems.SetItems<ProfileQuestData>( data.data.GetChildren<IDictionary<string, object>>( "quests" ) );

			_questGroups.ForEach( p => p.Value.Reload( data ) );
		}

		public QuestGroupEntry	GetEntry( QuestGroupInfo item )
		{
			return _questGroups.GetValue( item );
		}

		public void	ClaimReward( ProfileQuestData questData )
		{
			var cmd = GameServer.instance.CreateCommand( claimRewardCommand );

			cmd.data.Set( "questId", questData.id );
			cmd.callback = () => AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand( cmd );

			cmd.start();
		}
	}
}
