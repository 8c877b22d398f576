// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in with no store behind it. Initialize answers
// OnInitialized with a controller listing the products registered on the ConfigurationBuilder; every purchase is
// answered unpaid with OnPurchaseFailed(PurchasingUnavailable); ProcessPurchase is never called.
// UnityEngine.Purchasing.Security: src names only the namespace (a using in UnityPurchaser) and calls nothing from it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		UserCancelled
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public interface IPurchasingModule
	{
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product, string payload);

		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);

		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class ProductDefinition
	{
		public readonly string id;

		public readonly ProductType type;

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		/// <summary>
		/// The price is always 0 and the currency code empty in this stub, unlike Unity IAP, where
		/// the store fills in this metadata.
		/// </summary>
		public decimal localizedPrice { get; private set; }

		public string isoCurrencyCode { get; private set; } = string.Empty;
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; } = new ProductMetadata();

		/// <summary>
		/// This is always true in this stub, even for ids no store knows, unlike Unity IAP, where
		/// it depends on the store's answer.
		/// </summary>
		public bool availableToPurchase
		{
			get { return true; }
		}

		// No store: there is never a receipt nor a transaction.
		public string receipt
		{
			get { return null; }
		}

		public string transactionID
		{
			get { return null; }
		}

		public override string ToString()
		{
			return definition.id + " (" + definition.type + ")";
		}
	}

	public class ProductCollection
	{
		readonly List<Product> _products;

		internal ProductCollection(IEnumerable<Product> products)
		{
			_products = products.ToList();
		}

		public Product WithID(string id)
		{
			return _products.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// OnInitialized runs before Initialize returns, unlike Unity IAP, which answers later,
		/// after the store replies; OnInitializeFailed is never called here.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var controller = new StoreController(listener, new ProductCollection(builder.products.Select(d => new Product(d))));
			listener.OnInitialized(controller, controller);
		}

		class StoreController : IStoreController, IExtensionProvider
		{
			readonly IStoreListener _listener;

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product, string payload)
			{
				if (product == null)
				{
					Debug.LogError("Unity IAP: trying to purchase a null product");
					return;
				}
				Debug.Log("Unity IAP: no store, purchase of " + product.definition.id + " is not paid");
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
			}

			public void ConfirmPendingPurchase(Product product)
			{
				Debug.Log("Unity IAP: confirm pending purchase " + (product == null ? "null" : product.definition.id));
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class CrossPlatformValidator
	{
	}
}
