/*
 * The GamePlatformPurchases the game uses (GamePurchases finds it among the app modules): it fills
 * the server's release-purchase command with the product id and, when the store gave one, the
 * store receipt and transaction id, which the server checks before it grants the purchase.
 */
using System.Collections;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Purchase;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class DefaultGamePlatformPurchases : GamePlatformPurchases
	{
		public override IEnumerator C_InitPurchaseCommand(ServerCommand command, PurchaseResult purchaseResult)
		{
			command.data.Set("productId", purchaseResult.productId);

			var product = purchaseResult.platformResult as UnityEngine.Purchasing.Product;
			if (product != null)
			{
				command.data.Set("receipt", product.receipt);
				command.data.Set("transactionId", product.transactionID);
			}

			yield break;
		}
	}
}
