/*
 * Base component for an achievement's progress source: Awake loads its GameSocialAchievementInfo
 * from the database and then runs the Init hook, and each subclass returns the current integer
 * progress.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class GameSocialAchievement: MonoBehaviour
	{
		//-----------------------------------------------------------------------------------------
		// Properties
		//-----------------------------------------------------------------------------------------
		public GameSocialAchievementInfo info{get; private set;}
		

		//-----------------------------------------------------------------------------------------
		// Get / Set
		//-----------------------------------------------------------------------------------------
		public abstract int GetProgress();

		//-----------------------------------------------------------------------------------------
		// Messages
		//-----------------------------------------------------------------------------------------
		private void Awake()
		{
			info = this.GetDBItem<GameSocialAchievementInfo>();
			// Init runs after info is set, so overrides can read it.
			Init();
		}

		protected virtual void Init()
		{
		}
	}
}
