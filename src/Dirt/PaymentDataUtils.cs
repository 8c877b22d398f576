/*
 * Extensions over a single PaymentData. They check affordability against the player's currency
 * count, convert the price to an absolute value through GameBalance, and test whether it is free.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public static class PaymentDataUtils
    {
        public static bool CanBuy(this PaymentData data)
        {
            return data.gameResource.GetCount() >= data.count;
        }

        public static float GetAbsolutePrice(this PaymentData data)
        {
            // A price with no currency is worth 0.
            return data.gameResource != null ? GetAbsolutePrice(data.count, data.gameResource) : 0f;
        }

        public static float GetAbsolutePrice(int price, GameCurrencyInfo currency)
        {
            return GameBalance.GetAbsoluteCount(currency, price);
        }

        public static bool IsFreePrice(this PaymentData data)
        {
            // Negative amounts also count as free.
            return data.count <= 0;
        }
    }
}
