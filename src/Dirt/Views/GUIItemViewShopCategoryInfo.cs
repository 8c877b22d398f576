/*
 * Item view for one shop category. It exposes the category's active items from GameShop, their
 * count and the most urgent timed item, forwards product display and focus requests to GUIGame,
 * and refreshes on shopItemsChanged while enabled.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewShopCategoryInfo : GUIItemView
	{
		public ShopCategoryInfo info
		{
			get
			{
				return this.GetItem<ShopCategoryInfo>();
			}
		}

		public GameShop shop
		{
			get
			{
				return AppModules.GetInstance< GameShop >();
			}
		}

		public ShopItem[] activeShopItems
		{
			get
			{
				return shop.GetActiveShopItems(info);
			}
		}

		public bool hasActiveItems
		{
			get { return activeShopItems.Any(); }
		}

		public int activeItemCount
		{
			get { return activeShopItems.Length; }
		}

		public ShopItem hotShopItem
		{
			get
			{
				// Ignores endless items and picks the one with the smallest timeLeft, for example
				// items with 120 and 30 seconds left give the 30-second item.
				return activeShopItems
					.Where( i => !i.endless )
					.MinElementOrDefault(i => i.timeLeft);
			}
		}

		public bool hasHotShopItem
		{
			// Reruns the full query on every read, as the other properties do.
			get { return hotShopItem != null; }
		}

		public void ShowProducts()
		{
			GUIGame.ShowShopProducts(info);
		}

		public void SetFocusOnProducts()
		{
			GUIGame.SetFocusOnShopProductGroup(info, false);
		}

		public void SetFocusOnProductsImmediate()
		{
			GUIGame.SetFocusOnShopProductGroup(info, true);
		}

		void OnEnable()
		{
			GameShop.shopItemsChanged += OnBehaviourUpdated;
		}

		void OnDisable()
		{
			GameShop.shopItemsChanged -= OnBehaviourUpdated;
		}
	}
}
