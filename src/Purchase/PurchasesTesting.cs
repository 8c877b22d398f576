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

		/// <summary>
		/// Available as soon as it is inited.
		/// </summary>
		public override bool isAvailable
		{
			get { return isInited; }
		}

		protected override void Init()
		{
			this.WaitTime(initDelay, OnInit);
		}

		protected override void PlatformCheckAvailable()
		{
			PlatformCheckAvailableFinished();
		}

		/// <summary>
		/// After registrationDelay every registered product is available.
		/// </summary>
		protected override void PlatformRegisterPurchases()
		{
			this.WaitTime(registrationDelay, () =>
			{
				foreach (var item in registredItems)
				{
					item.available = true;
					item.data = "Testing " + item.productId;
				}
				OnPlatformRegisterPurchasesFinished();
			});
		}

		/// <summary>
		/// After purchaseDelay the purchase ends with CreatePurchaseResult's answer.
		/// </summary>
		protected override void PlatformPurchase(string productId, string payload)
		{
			this.WaitTime(purchaseDelay, () => OnPlatformPurchaseFinished(CreatePurchaseResult(productId, payload)));
		}

		/// <summary>
		/// The testing store takes no payment, so every purchase ends unpaid (Failed). Only test
		/// code overrides this to pay.
		/// </summary>
		protected virtual PurchaseResult CreatePurchaseResult(string productId, string payload)
		{
			return new PurchaseResult()
			{
				productId = productId,
				resultCode = PurchaseResultCode.Failed,
				error = "Testing purchases take no payment"
			};
		}

		protected override void PlatformCompleteTransaction(string productId, object transcationData)
		{
			OnPlatformCompleteTransactionFinished(new PurchaseResult()
			{
				productId = productId,
				resultCode = PurchaseResultCode.Succeed,
				platformResult = transcationData
			});
		}
	}
}
