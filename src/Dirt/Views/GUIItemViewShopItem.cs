/*
 * Item view wrapping one ShopItem: it forwards the item's data, queries or clears its new flag
 * through ShopNewItems, and buys through GameShop. While enabled, it listens to static shop events
 * and reacts only to those about its own item.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewShopItem : GUIItemView
	{
		public event System.Action purchased;

		public ShopItem shopItem
		{
			get
			{
				return this.GetItem<ShopItem>();
			}
		}

		public DBItem previewItem
		{
			get
			{
				return shopItem.previewItem;
			}
		}

		public ShopCategoryInfo category
		{
			get
			{
				return shopItem.category;
			}
		}

		public ShopItemPrice price
		{
			get
			{
				return shopItem.price;
			}
		}

		public float timeLeft
		{
			get
			{
				return shopItem.timeLeft;
			}
		}

		public bool isActiveItem
		{
			get
			{
				return shopItem.isActive;
			}
		}

		public bool isNew
		{
			get
			{
				return AppModules.GetInstance<ShopNewItems>().IsNew(shopItem);
			}
		}

		public void Buy()
		{
			AppModules.GetInstance< GameShop >().BuyShopItem(shopItem);
		}

		public void MarkAsViewed()
		{
			AppModules.GetInstance<ShopNewItems>().MarkAsViewed(shopItem);
		}

		void OnEnable()
		{
			GameShop.shopItemPurchased += OnShopItemPurchased;
			ShopNewItems.itemStateChanged += OnShopItemStateChanged;
		}

		void OnDisable()
		{
			GameShop.shopItemPurchased -= OnShopItemPurchased;
			ShopNewItems.itemStateChanged -= OnShopItemStateChanged;
		}

		void OnShopItemPurchased(ShopItem shopItem)
		{
			// Casting both sides to object forces a reference comparison, bypassing any ==
			// overload on ShopItem.
			if( (object)this.shopItem == (object)shopItem )
			{
				purchased.SafeInvoke();
			}
		}

		void OnShopItemStateChanged(ShopItem shopItem)
		{
			if( (object)this.shopItem == (object)shopItem )
			{
				// Refreshes only when the new-item state of this view's own item changes.
				OnBehaviourUpdated();
			}
		}
	}
}
