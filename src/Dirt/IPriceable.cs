/*
 * Object with a single price, unlike IBuyable's array of prices.
 */
namespace Vellatix.Dirt
{
    public interface IPriceable
    {
        PaymentData price { get; }
    }
}
