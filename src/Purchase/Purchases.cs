/*
 * Base class for a single global store module. Each public operation (CheckAvailable,
 * RegisterPurchases, Purchase, CompleteTransaction) first checks state. It then sets isBusy and
 * its own in-progress flag, raises busyChanged and calls a Platform* override. The override must
 * later call the matching protected finished method, which clears both flags and raises result
 * events. Each operation returns a Coroutine from WaitWhile over its in-progress flag. Awake calls
 * Init only when MonoBehaviourUtils.CheckGlobalInstance returns true.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

#endregion

namespace Vellatix.Purchase
{
	public abstract class Purchases : MonoBehaviour, IDebuggable
	{
		#region Static members

		public static event Action inited;
		public static event Action registredItemsChanged;
		public static event Action busyChanged;
		public static event Action availableChanged;
		public static event Action<PurchaseResult> purchaseFinished;
		public static event Action<PurchaseResult> purchaseTransactionCompleted;

		/// <summary>
		/// Shared by every caller; assigned through CheckGlobalInstance in Awake.
		/// </summary>
		private static Purchases _instance;

		public static Purchases instance
		{
			get { return _instance; }
		}

		#endregion

		#region Instace members

		public class PurchaseItemInfo
		{
			public string productId;
			public System.Object data;
			public bool available;
		}

		private readonly List<PurchaseItemInfo> _registredItems = new List<PurchaseItemInfo>();
		public DebugSettings debugSettings;

		public bool isInited { get; private set; }
		/// <summary>
		/// One flag for all four operations, so only one can run at a time: CheckBusyState refuses
		/// a new one while it is set.
		/// </summary>
		public bool isBusy { get; protected set; }

		public virtual bool isAvailable
		{
			// The base reports unavailable, so CheckProcessState fails until a subclass overrides
			// this.
			get { return false; }
		}

		public bool checkingAvailable { get; private set; }
		public bool registrationInProcess { get; private set; }
		public bool purchaseInProcess { get; private set; }
		public bool transactionCompleteInProcess { get; private set; }

		#endregion

		DebugSettings IDebuggable.debugSettings
		{
			get { return debugSettings; }
		}

		public ReadOnlyCollection<PurchaseItemInfo> registredItems
		{
			get { return _registredItems.AsReadOnly(); }
		}

		private void Awake()
		{
			if (MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance))
			{
				Init();
			}
		}

		/// <summary>
		/// Guarded so inited is raised once even if a platform reports init twice.
		/// </summary>
		protected void OnInit()
		{
			if (isInited)
			{
				return;
			}
			isInited = true;
			CommonUtils.SafeInvoke(inited);
		}

		public bool CheckInitState()
		{
			if (!isInited)
			{
				this.LogWarning("Purchases module is not inited");
				return false;
			}
			return true;
		}

		public bool CheckBusyState()
		{
			if (isBusy)
			{
				this.LogWarning("Purchases module is busy");
				return false;
			}
			return true;
		}

		public bool CheckAvailableState()
		{
			if (!isAvailable)
			{
				this.LogWarning("Purchases module is not available");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks run in this order and stop at the first failure, so only that failure is logged.
		/// </summary>
		public bool CheckProcessState()
		{
			return (CheckInitState() && CheckAvailableState() && CheckBusyState());
		}

		protected virtual void Init()
		{
		}

		/// <summary>
		/// Needs only init and not-busy, not availability, since finding availability is this
		/// call's job.
		/// </summary>
		public Coroutine CheckAvailable()
		{
			if (CheckInitState() && CheckBusyState())
			{
				isBusy = true;
				checkingAvailable = true;
				CommonUtils.SafeInvoke(busyChanged);
				PlatformCheckAvailable();
			}
			// Also returned when the check was refused; checkingAvailable then stays false.
			return this.WaitWhile((p) => p.checkingAvailable);
		}

		/// <summary>
		/// An override must end by calling PlatformCheckAvailableFinished, or isBusy stays true and
		/// every later operation is refused.
		/// </summary>
		protected virtual void PlatformCheckAvailable()
		{
			throw new NotImplementedException();
		}

		protected void PlatformCheckAvailableFinished()
		{
			checkingAvailable = false;
			isBusy = false;

			CommonUtils.SafeInvoke(availableChanged);
			CommonUtils.SafeInvoke(busyChanged);
		}

		public virtual bool CanRegisterItems()
		{
			return CheckProcessState();
		}

		public Coroutine RegisterPurchases(IEnumerable<string> items)
		{
			if (CanRegisterItems())
			{
				registrationInProcess = true;
				isBusy = true;
				// Each registration replaces the whole list, and every item starts unavailable
				// until the platform override marks it.
				_registredItems.Clear();
				_registredItems.SetItems(items.Select((i) =>
				{
					var info = new PurchaseItemInfo();
					info.productId = i;
					info.available = false;
					return info;
				}));
				this.LogFormat("Start registration for items: {0}",
					_registredItems.PrintAll((r) => r.productId));

				CommonUtils.SafeInvoke(busyChanged);
				CommonUtils.SafeInvoke(registredItemsChanged);

				// Called after the events, so listeners first see the new list with nothing
				// available.
				PlatformRegisterPurchases();
			}
			return this.WaitWhile((p) => p.registrationInProcess);
		}

		protected virtual void PlatformRegisterPurchases()
		{
			throw new NotImplementedException();
		}

		protected void OnPlatformRegisterPurchasesFinished()
		{
			// Logs only items the platform marked available.
			this.LogFormat("Registred items: {0}",
				_registredItems.Where((i) => i.available).PrintAll((i) => i.productId + ": " + PrintPurchaseData(i)));
			registrationInProcess = false;
			isBusy = false;

			CommonUtils.SafeInvoke(registredItemsChanged);
			CommonUtils.SafeInvoke(busyChanged);
		}

		public PurchaseItemInfo GetItemInfo(string key)
		{
			// Returns null when no registered item has this id; with duplicates, the first match
			// wins.
			return _registredItems.FirstOrDefault((i) => i.productId == key);
		}

		public virtual string PrintPurchaseData(PurchaseItemInfo info)
		{
			// For example, data "Gem pack" prints as Gem pack, and null data prints as [Null].
			return info.data != null ? info.data.ToString() : "[Null]";
		}

		/// <summary>
		/// The base ignores productId; overrides can refuse a purchase per product.
		/// </summary>
		protected virtual bool CanPurchaseItem(string productId)
		{
			return CheckProcessState();
		}

		public Coroutine Purchase(string productId)
		{
			// Purchases with a null payload.
			return Purchase(productId, null);
		}

		public Coroutine Purchase(string productId, string payload)
		{
			if (CanPurchaseItem(productId))
			{
				purchaseInProcess = true;
				isBusy = true;
				this.LogFormat("Start purchase item: \"{0}\"", productId);
				CommonUtils.SafeInvoke(busyChanged);
				PlatformPurchase(productId, payload);
			}
			return this.WaitWhile((p) => p.purchaseInProcess);
		}

		protected virtual void PlatformPurchase(string productId, string payload)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Flags are cleared before purchaseFinished is raised, so a handler can start another
		/// operation at once without being refused as busy.
		/// </summary>
		protected void OnPlatformPurchaseFinished(PurchaseResult result)
		{
			purchaseInProcess = false;
			isBusy = false;
			this.LogFormat("Finish purcase item: {0}; success: {1}; error: {2}",
				result.productId, result.isSucceed, result.error);

			CommonUtils.SafeInvoke(purchaseFinished, result);
			CommonUtils.SafeInvoke(busyChanged);
		}

		protected virtual bool CanCompleteTransaction(string productId)
		{
			return CheckProcessState();
		}

		public Coroutine CompleteTransaction(string productId, System.Object transcationData)
		{
			if (CanCompleteTransaction(productId))
			{
				isBusy = true;
				transactionCompleteInProcess = true;
				this.LogFormat("Start complete transaction: {0}", productId);
				CommonUtils.SafeInvoke(busyChanged);
				PlatformCompleteTransaction(productId, transcationData);
			}
			return this.WaitWhile((p) => p.transactionCompleteInProcess);
		}

		protected virtual void PlatformCompleteTransaction(string productId, System.Object transcationData)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Clears the flags before raising purchaseTransactionCompleted, so handlers are not
		/// refused as busy.
		/// </summary>
		protected void OnPlatformCompleteTransactionFinished(PurchaseResult result)
		{
			this.LogFormat("Tranasction completed: {0}", result.isSucceed);
			isBusy = false;
			transactionCompleteInProcess = false;

			CommonUtils.SafeInvoke(purchaseTransactionCompleted, result);
			CommonUtils.SafeInvoke(busyChanged);
		}
	}
}
