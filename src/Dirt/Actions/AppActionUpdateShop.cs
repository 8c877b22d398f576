/*
 * Runs the shop's data refresh as a coroutine action and yields on it.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionUpdateShop : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			GameShop module = AppModules.GetInstance<GameShop>();
			yield return module.UpdateShopData();
		}
	}
}
