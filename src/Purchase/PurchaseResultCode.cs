/*
 * Classifies a purchase outcome; only Succeed makes PurchaseResult.isSucceed true.
 */
namespace Vellatix.Purchase
{
	public enum PurchaseResultCode
	{
		Succeed,
		Canceled,
		Failed
	}
}
