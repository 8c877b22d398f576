/*
 * Locker progress for rewardable items. It gives 1 once the item's entry no longer has a reward,
 * and 0 while a reward remains.
 */
using System;
using UnityEngine;


namespace Vellatix.Dirt
{
	public class ProfileLockerRewarded : ProfileLocker 
	{

		#region Implementation

		ProfileCompletedItems _module;

		void Start()
		{
			_module = AppModules.GetInstance<ProfileCompletedItems>();
		}

		#endregion

		#region Methods

		public override int GetCurrentProgress (DBItem item)
		{
			var rewardedTarget = ((IRewardableTarget) item).GetEntry();
			var completableItem = item as ICompletable;

			// A completable item that is still uncompleted counts as 0, even when it has no
			// reward.
			if( completableItem != null
			    && completableItem.IsUncompleted() )
			{
				return 0;
			}

			var val = rewardedTarget.hasReward == false;
			return val ? 1 : 0;
		}

		public override Type GetTargetType ()
		{
			return typeof(IRewardableTarget);
		}

		#endregion
	}
}
