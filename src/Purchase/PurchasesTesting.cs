#region Using Directives

using UnityEngine;

#endregion

namespace Vellatix.Purchase
{
	public class PurchasesTesting : Purchases
	{
		public float initDelay;
		public float registrationDelay;
		public float purchaseDelay;
	}
}
