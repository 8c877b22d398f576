/*
 * Module that owns the profile's quests. Awake builds one entry for each quest group and tutorial
 * quest group in the database. Each profile reload replaces the shared ProfileQuestData items from
 * the "quests" array and then reloads every group entry. The claim, skip and custom-action methods
 * each act on one quest. Claim and skip send server commands keyed by the quest id, and only the
 * claim callback shows rewards.
 */
using System.Collections.Generic;
using Vellatix.Collections;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ProfileQuests : MonoBehaviour, IProfileLoader
	{
		/// <summary>
		/// Static, so listeners can subscribe without a module instance; they receive only the
		/// quest type.
		/// </summary>
		public static event System.Action<QuestTypeInfo>		startCustomQuestAction;

		[NotNullField]
		public GameServerCommandInfo							claimRewardCommand;
		[NotNullField]
		public GameServerCommandInfo							skipQuestCommand;
		/// <summary>
		/// Keyed by the database info so that QuestGroupInfo's GetEntry can find its entry; filled
		/// once in Awake.
		/// </summary>
		private Dictionary<QuestGroupInfo, QuestGroupEntry>		_questGroups = new Dictionary<QuestGroupInfo, QuestGroupEntry>();
		private Dictionary<TutorialQuestGroupInfo, TutorialQuestGroupEntry>	_tutorialQuestGroups = new Dictionary<TutorialQuestGroupInfo, TutorialQuestGroupEntry>();

		/// <summary>
		/// Reads the shared server item collection on every access; the module keeps no list of its
		/// own.
		/// </summary>
		public SelectionCollection<ProfileQuestData>	quests { get { return ServerItems.GetItems<ProfileQuestData>(); } }

		private void Awake()
		{
			foreach ( var item in DB.GetItems<QuestGroupInfo>() )
			{
				_questGroups.Add( item, new QuestGroupEntry( item ) );
			}
			foreach ( var item in DB.GetItems<TutorialQuestGroupInfo>() )
			{
				_tutorialQuestGroups.Add( item, new TutorialQuestGroupEntry( item ) );
			}
		}

		void IProfileLoader.Reload( bool reset, ServerProfileData data )
		{
			ServerItems.SetItems<ProfileQuestData>( data.data.GetChildren<IDictionary<string, object>>( "quests" ) );

			_questGroups.ForEach( p => p.Value.Reload( data ) );
			_tutorialQuestGroups.ForEach( p => p.Value.Reload( data ) );
		}

		public QuestGroupEntry	GetEntry( QuestGroupInfo item )
		{
			return _questGroups.GetValue( item );
		}

		public TutorialQuestGroupEntry	GetEntry( TutorialQuestGroupInfo item )
		{
			return _tutorialQuestGroups.GetValue( item );
		}

		public void	ClaimReward( ProfileQuestData questData )
		{
			var cmd = GameServer.instance.CreateCommand( claimRewardCommand );

			cmd.data.Set( "questId", questData.id );
			cmd.callback = () => AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand( cmd );

			cmd.start();
		}

		public void	SkipQuest( ProfileQuestData questData )
		{
			var cmd = GameServer.instance.CreateCommand( skipQuestCommand );

			cmd.data.Set( "questId", questData.id );

			cmd.start();
		}

		/// <summary>
		/// Asks the listener for the quest's type (e.g. QuestCustomActionSocialLogin) to do the
		/// action the quest waits for.
		/// </summary>
		public void	StartCustomAction( ProfileQuestData questData )
		{
			startCustomQuestAction.SafeInvoke( questData.questType );
		}
	}
}
