/*
 * Shows one reward popup for each queued purchase reward, in dequeue order. Each popup must be
 * hidden before the next is shown, and an empty queue ends the run at once.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowIAPRewards : AppActionCoroutine
	{
		public GUIPopupInfo popupInfo;

		protected override IEnumerator C_Action()
		{
			GamePurchases purchases = AppModules.GetInstance<GamePurchases>();
			GUIPopups guiModule = GUIPopups.instance;
			while (purchases.iapRewards.Count > 0)
			{
				RewardData rewardTarget = purchases.iapRewards.Dequeue();
				yield return guiModule.Show(popupInfo, ShowOptions.Force, new object[]
				{
					rewardTarget
				});
				while (!guiModule.IsHided(popupInfo))
				{
					yield return 0;
				}
			}
		}
	}
}
