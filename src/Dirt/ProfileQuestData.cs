/*
 * Server item for one profile quest; Reload refills it from its JSON object, and IQuestData
 * exposes it to the shared quest helpers.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class ProfileQuestData : ServerItem, IQuestData
	{
		public QuestTypeInfo	questType;
		public int				totalSteps;
		public bool				canSkip;
		public DateTime			startedAt;
		public GameCaseInfo		reward;
		public int				currentSteps;

		public override void Reload( IDictionary<string, object> jsonObject )
		{
			questType =		jsonObject.GetDBItem<QuestTypeInfo>( "questType" );
			totalSteps =	jsonObject.GetInt32( "totalSteps" );
			canSkip =		jsonObject.GetBool( "canSkip" );
			// Can lie in the future; QuestUtils.IsStarted compares it with server time to separate
			// waiting quests from started ones.
			startedAt =		jsonObject.GetDateTime( "startedAt" );
			reward =		jsonObject.GetDBItem<GameCaseInfo>( "reward" );
			currentSteps =	jsonObject.GetInt32( "currentSteps" );
		}

		//#IQuestData
		QuestTypeInfo	IQuestData.questType =>	questType;
		DateTime		IQuestData.startedAt =>	startedAt;
		/// <summary>
		/// Profile quests have no finish time of their own, so MaxValue is reported in its place.
		/// </summary>
		DateTime		IQuestData.finishedAt =>	DateTime.MaxValue;
		int				IQuestData.totalSteps =>	totalSteps;
		int				IQuestData.currentSteps =>	currentSteps;
		GameCaseInfo	IQuestData.reward =>	reward;
	}
}
