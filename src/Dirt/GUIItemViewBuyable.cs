/*
 * Exposes the IBuyable item bound to this view to GUI bindings. This covers its bought and
 * free-payment state from BuyableUtils, its prices, and the per-price entries that GamePurchases
 * keeps for it. Each property is read again on every access.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewBuyable : GUIDBItemView
{
	public IBuyable info {
		get {
			return GetItem<IBuyable>();
		}
	}

	public BuyableEntry entry {
		get {
			return AppModules.GetInstance<GamePurchases>().GetBuyableEntry(info);
		}
	}

	public bool bought {
		get {
			return BuyableUtils.IsBought(info);
		}
	}

	public bool isFree {
		get {
			return BuyableUtils.IsFreePayment(info);
		}
	}

	public PaymentData[] prices {
		get {
			return info.prices;
		}
	}

	public PaymentData mainPrice {
		get {
			// With an empty prices array, this gives the type's default value instead of throwing.
			return prices.ElementAtOrDefault(0);
		}
	}

	public BuyablePriceEntry[] priceEntries {
		get {
			return entry.prices;
		}
	}
}
}
