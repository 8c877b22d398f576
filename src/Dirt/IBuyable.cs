/*
 * Named item that carries an array of prices for purchase.
 */
namespace Vellatix.Dirt
{
    public interface IBuyable : IUnique
    {
        PaymentData[] prices { get; }
    }
}
