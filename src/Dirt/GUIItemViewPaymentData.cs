/*
 * Shows a price and runs a purchase flow. G_Buy fires the release messages directly when the price
 * is affordable; otherwise it hands the price to GamePurchases with Release as the callback.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIItemViewPaymentData : GUIItemView
	{
		[SerializeField, MessageDelegateSettings]
        private MessageDelegate[] _releaseMessages;

		public PaymentData paymentData { get { return GetItem<PaymentData>(); } }

        public GameCurrencyInfo currency { get { return paymentData.gameResource; } }
        public int priceAmount { get { return paymentData.count; } }
        public bool canBuy { get { return paymentData.CanBuy(); } }

		/// <summary>
		/// A count of zero or below counts as free.
		/// </summary>
		public bool isFree { get { return priceAmount <= 0; } }

		public void G_Buy()
		{
			if(canBuy)
			{
				Release();
			}
			else
			{
				AppModules.GetInstance<GamePurchases>()
					.CantReleasePrice(paymentData, Release);
			}
		}
		private void Release()
		{
			Debug.LogFormat("Release from {0}", GetType().Name);
			MessageDelegateUtils.Invoke(_releaseMessages);
		}

        
    }
}
