/*
 * Game case item view that retypes shopItem as ShopItemGameCase and exposes the case it sells.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewShopItemGameCase : GUIItemViewShopItem
	{
		public ShopItemGameCase shopItem
		{
			get
			{
				return this.GetItem< ShopItemGameCase >();
			}
		}

		public GameCaseInfo gameCase
		{
			get
			{
				return shopItem.gameCase;
			}
		}

		public void Buy()
		{
			
		}
	}
}
