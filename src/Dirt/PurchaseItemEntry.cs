/*
 * One store product of the shop as GamePurchases registers it: its product id, the shop's
 * soAvailable flag, and whether the store reported it available after registration.
 */
namespace Vellatix.Dirt
{
	public class PurchaseItemEntry
	{
		public string productId;
		public bool soAvailable;

		/// <summary>
		/// Set when registration with the store ends; false until then.
		/// </summary>
		public bool available;
	}
}
