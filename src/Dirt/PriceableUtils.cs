/*
 * Extensions for IPriceable that forward each question to its single price entry through
 * PaymentDataUtils, where BuyableUtils works over a prices array.
 */
namespace Vellatix.Dirt
{
    public static class PriceableUtils
    {
        public static bool CanBuy(this IPriceable priceable)
        {
            return priceable.price.CanBuy();
        }

        public static float GetAbsolutePrice(this IPriceable priceable)
        {
            return priceable.price.GetAbsolutePrice();
        }

        public static bool IsFreePrice(this IPriceable priceable)
        {
            return priceable.price.IsFreePrice();
        }
    }
}
