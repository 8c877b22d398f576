/*
 * Joins the store purchases (Purchases) to the game. UpdatePurchaseItems registers the shop's store
 * products with the current Purchases platform and raises itemsRegistrationCompleted when that is
 * done. BuyIAP starts a store purchase. A purchase the platform reports as paid is released on the
 * game server through the current GamePlatformPurchases' releasePurchaseCommand; only when the
 * server accepts it is the store transaction completed, its reward queued in iapRewards and
 * purchaseSucceed raised. An unpaid, canceled or unreleased purchase gives nothing.
 * It also keeps one BuyableEntry for each IBuyable DB item, reloaded from the profile, and raises
 * itemBought when a reload turns one of them bought.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Purchase;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class GamePurchases : MonoBehaviour, IProfileLoader
	{
		public static event Action<IBuyable> itemBought;
		public static event Action<PurchaseResult> purchaseSucceed;
		public static event Action itemsRegistrationCompleted;

		readonly List<PurchaseItemEntry> _purchaseItems = new List<PurchaseItemEntry>();
		readonly Queue<RewardData> _iapRewards = new Queue<RewardData>();
		readonly Dictionary<IBuyable, BuyableEntry> _buyables = new Dictionary<IBuyable, BuyableEntry>();

		/// <summary>
		/// The store products of the shop, as the last UpdatePurchaseItems gave them.
		/// </summary>
		public List<PurchaseItemEntry> purchaseItems { get { return _purchaseItems; } }

		/// <summary>
		/// Rewards of released store purchases, waiting to be shown (AppActionShowIAPRewards).
		/// </summary>
		public Queue<RewardData> iapRewards { get { return _iapRewards; } }

		void Awake()
		{
			foreach (var item in DB.GetItems().SelectOfType<IBuyable>())
			{
				if (!_buyables.ContainsKey(item))
					_buyables.Add(item, new BuyableEntry(item));
			}
		}

		void OnEnable()
		{
			Purchases.purchaseFinished += OnPurchaseFinished;
		}

		void OnDisable()
		{
			Purchases.purchaseFinished -= OnPurchaseFinished;
		}

		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{
			foreach (var entry in _buyables.Values)
			{
				var wasBought = entry.bought;
				entry.Reload(data);

				// A reset loads a whole new profile, so nothing there was bought just now.
				if (!reset && !wasBought && entry.bought)
					itemBought.SafeInvoke(entry.info);
			}
		}

		public BuyableEntry GetBuyableEntry(IBuyable item)
		{
			return item == null ? null : _buyables.GetValue(item);
		}

		public bool IsItemBought(IBuyable item)
		{
			var entry = GetBuyableEntry(item);
			return entry != null ? entry.bought : item != null && BuyableUtils.IsFreePayment(item);
		}

		/// <summary>
		/// The player lacks the price's currency: offers its conversion or the shop that sells it;
		/// release runs when a conversion is accepted.
		/// </summary>
		public void CantReleasePrice(PaymentData price, Action release)
		{
			GUIGame.ShowPriceData(price, release);
		}

		public void UpdatePurchaseItems(IEnumerable<PurchaseItemEntry> items)
		{
			_purchaseItems.SetItems(items);

			var platformPurchases = AppModules.GetInstance<GamePlatformPurchases>();
			if (platformPurchases != null)
				platformPurchases.InitPurchaseItems(_purchaseItems);

			MonoBehaviourUtils.RestartCoroutine(this, C_RegisterItems);
		}

		IEnumerator C_RegisterItems()
		{
			var purchases = Purchases.instance;
			if (purchases == null)
			{
				Debug.LogWarning("No purchases platform");
				yield break;
			}

			while (!purchases.isInited || purchases.isBusy)
				yield return 0;

			yield return purchases.CheckAvailable();

			while (purchases.isBusy)
				yield return 0;

			yield return purchases.RegisterPurchases(_purchaseItems.Select(i => i.productId).Distinct().ToArray());

			foreach (var item in _purchaseItems)
			{
				var info = purchases.GetItemInfo(item.productId);
				item.available = info != null && info.available;
			}

			itemsRegistrationCompleted.SafeInvoke();
		}

		public Coroutine BuyIAP(string productId)
		{
			var purchases = Purchases.instance;
			if (purchases == null)
			{
				Debug.LogWarning("No purchases platform");
				return null;
			}

			return purchases.Purchase(productId);
		}

		void OnPurchaseFinished(PurchaseResult result)
		{
			if (!result.isSucceed)
			{
				Debug.LogFormat("Purchase of \"{0}\" not paid: {1} {2}", result.productId, result.resultCode, result.error);
				return;
			}

			StartCoroutine(C_ReleasePurchase(result));
		}

		IEnumerator C_ReleasePurchase(PurchaseResult result)
		{
			var platformPurchases = AppModules.GetInstance<GamePlatformPurchases>();
			if (platformPurchases == null)
			{
				Debug.LogError("No GamePlatformPurchases to release purchase " + result.productId);
				yield break;
			}

			var command = GameServer.instance.CreateCommand(platformPurchases.releasePurchaseCommand);
			yield return StartCoroutine(platformPurchases.C_InitPurchaseCommand(command, result));
			yield return command.start();

			if (!command.GetResultFlag())
			{
				// The store transaction stays open, so the store offers the purchase again later.
				Debug.LogWarningFormat("Purchase of \"{0}\" not released by server", result.productId);
				yield break;
			}

			var purchases = Purchases.instance;
			if (purchases != null)
			{
				while (purchases.isBusy)
					yield return 0;
				yield return purchases.CompleteTransaction(result.productId, result.platformResult);
			}

			var rewardData = Rewards.GetCommandRewardData(command);
			if (rewardData != null && rewardData.items.Any())
				_iapRewards.Enqueue(rewardData);

			purchaseSucceed.SafeInvoke(result);
		}
	}
}
