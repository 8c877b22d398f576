namespace Vellatix.Purchase
{
	/// <summary>
	/// The outcome of a purchase or of completing its transaction, as the billing platform
	/// reported it.
	/// </summary>
	public class PurchaseResult
	{
		public string productId;
		public PurchaseResultCode resultCode;
		/// <summary>The platform's own purchase object.</summary>
		public object platformResult;
		public string error;

		public bool isSucceed
		{
			get { return resultCode == PurchaseResultCode.Succeed; }
		}
	}
}
