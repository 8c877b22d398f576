/*
 * View over the MainQuest module that exposes its current quest and completion state; Claim sends
 * the current quest's reward request.
 */
using Vellatix.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewMainQuest : GUIView
	{
		public MainQuest module => AppModules.GetInstance<MainQuest>();
		public MainQuestInfo currentQuestInfo => module.currentQuestInfo;

		public bool hasQuest => currentQuestInfo != null;
		public bool allQuestCompleted => module.allQuestCompleted;

		public void Claim() => module.ClaimMainQuestReward( currentQuestInfo );
	}
}
