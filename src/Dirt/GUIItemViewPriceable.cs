/*
 * Exposes an item's price and buy state. G_Buy fires the release messages when CanBuy passes;
 * otherwise it passes the price and Release to GamePurchases.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIItemViewPriceable : GUIDBItemView
	{
		[SerializeField, MessageDelegateSettings]
		private MessageDelegate[] _releaseMessages;

        public PaymentData paymentData { get { return GetItem<IPriceable>().price; } }
        public int basePrice { get { return paymentData.count; } }
        /// <summary>
        /// price currently equals basePrice, the raw count of the payment data.
        /// </summary>
        public int price { get { return basePrice; } }
        public GameCurrencyInfo currency { get { return paymentData.gameResource; } }
        /// <summary>
        /// Asks the item itself rather than its PaymentData.
        /// </summary>
        public bool canBuy { get { return GetItem<IPriceable>().CanBuy(); } }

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
			MessageDelegateUtils.Invoke(_releaseMessages);
		}
        
    }
}
