/*
 * View of one shop price, split into either an in-app purchase entry or an in-game payment. Buy
 * purchases the price's owning item through GameShop.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewShopItemPrice : GUIItemView
	{
		public ShopItemPrice price
		{
			get
			{
				return this.GetItem<ShopItemPrice>();
			}
		}

		public ShopItem shopItem
		{
			get
			{
				return price.shopItem;
			}
		}

		public PurchaseItemEntry purchaseEntry
		{
			get
			{
				if (!isIAP)
				{
					return null;
				}

				// Matches registered purchase items by product id; the itemsRegistrationCompleted
				// refresh lets this lookup rerun once registration ends.
				return AppModules.GetInstance< GamePurchases >().purchaseItems
					.FirstOrDefault(i => i.productId == price.iapData.productId);
			}
		}

		public bool isIAP
		{
			// Any price with iapData counts as IAP, which makes gamePrice null for it.
			get { return price.iapData != null; }
		}

		public PaymentData gamePrice
		{
			get
			{
				if (isIAP)
				{
					return null;
				}

				return price.gamePrice;
			}
		}

		void OnEnable()
		{
			GamePurchases.itemsRegistrationCompleted += OnBehaviourUpdated;
		}

		void OnDisable()
		{
			GamePurchases.itemsRegistrationCompleted -= OnBehaviourUpdated;
		}

		public void Buy()
		{
			AppModules.GetInstance< GameShop >().BuyShopItem(shopItem);
		}
	}
}
