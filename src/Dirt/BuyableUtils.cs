/*
 * Extension helpers that answer price and ownership questions for any IBuyable, reading its prices
 * array and asking the GamePurchases module whether the item has been bought.
 */
namespace Vellatix.Dirt
{
    using System.Linq;

    using UnityEngine;

    public static class BuyableUtils
    {
        public static bool IsFreePayment(this IBuyable item)
        {
            // An item is free when it has no prices at all, or when any single entry costs zero or
            // less; prices of 100 and 0 count as free.
            return item.prices.Length == 0 || item.prices.Any(p => p.count <= 0);
        }

        public static bool IsBought(this IBuyable item)
        {
            var itemStore = AppModules.GetInstance<GamePurchases>();
            // If no GamePurchases module is registered, every item reads as not bought.
            return itemStore != null && itemStore.IsItemBought(item);
        }

        public static bool IsUnbought(this IBuyable item)
        {
            return !item.IsBought();
        }

        public static float GetAbsolutePrice(this IBuyable item)
        {
            // An empty prices array sums to 0.
            return item.prices.Sum(p => p.GetAbsolutePrice());
        }
    }
}
