/*
 * Walks the shop's active bike bundles one at a time. For each bundle still flagged as new, it
 * opens the bundle details popup, waits for it to close, and then marks the bundle viewed.
 */
using System.Collections;
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowNewBudles : AppActionCoroutine
	{
		[NotNullField]
		public GUIPopupInfo bundleDetailsPopup;

		protected override IEnumerator C_Action()
		{
			GameShop gameShop = AppModules.GetInstance< GameShop >();
			ShopNewItems shopNewItems = AppModules.GetInstance< ShopNewItems >();

			foreach (ShopItemBikeBundle shopItemBundle in gameShop.activeShopItems.SelectOfType< ShopItemBikeBundle >())
			{
				if( !shopNewItems.IsNew( shopItemBundle ) )
				{
					continue;
				}

				GUIButtonPopup.ShowPopup(bundleDetailsPopup, false, shopItemBundle);

				var gui = GUIPopups.instance;

				// Polls every frame until the popup's state returns to None, so bundles are shown
				// strictly one after another.
				while( gui.GetState( bundleDetailsPopup ) != GUIModuleState.None )
				{
					yield return null;
				}

				shopNewItems.MarkAsViewed( shopItemBundle );
            }
		}
	}
}
